// Example host: plays the accounting application and the e-submission engine for one form.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

// Pointer access to the context's fields and to native records needs this unsafe block.
unsafe
{
	// args[0] selects the form, args[1] names the context file and the optional args[2] names an
	// answer file. When there are fewer than three arguments the answer is empty, so every
	// response step below is skipped.
	CSubmissionContext* pContext = NativeMethods.LoadSubmissionContext(File.ReadLines(args[1]));
	string[][] answer = args.Length > 2 ? File.ReadLines(args[2]).Select(l => l.Split(',')).ToArray() : new string[0][];
	ISubmissionProcessNotify2 pNotify = null;
	// A form name that matches no case leaves pNotify null, so nothing is printed and no
	// completion is reported.
	switch(args[0])
	{
	case "cis-request":
		CISRequestDataProvider pRequest = new CISRequestDataProvider();
		pRequest.Initialise(pContext);
		ICISRequestDataProvider1 request = pRequest;
		pNotify = pRequest;
		Print("contractor", request.Contractor.UTR, request.Contractor.AOref);
		Print("declaration", request.Declaration);
		Print("action", request.Action);
		while(request.Iterator.MoveNext())
		{
			Print("subcontractor", request.Subcontractor.Forename, request.Subcontractor.Surname, request.Subcontractor.UTR);
		}
		if(answer.Length > 0)
		{
			ICISResponseAction1 response = request.ResponseHandler;
			foreach(string[] f in answer)
			{
				// Each answer row advances the response iterator once; the value MoveNext returns
				// is not checked. Columns are UTR, matched name, tax treatment name and
				// verification number; Enum.Parse throws on a name the enum lacks.
				response.Iterator.MoveNext();
				(response.UTR, response.Matched, response.TaxTreatment, response.VerificationNumber) = (f[0], Enum.Parse<CISResponseMatchedType1>(f[1]), Enum.Parse<CISResponseTaxTreatmentType1>(f[2]), f[3]);
			}
			// Execute runs after every row has been set, and the loop that follows then reads back
			// what was stored.
			response.Execute();
			// Handles step by 4 from m_uFirst up to m_uLast, with m_uLast excluded; for example,
			// first 8 and last 20 visit 8, 12 and 16.
			for(NativeSubcontractorRef subcontractor = new NativeSubcontractorRef { m_uHandle = pContext->m_Subcontractors.m_uFirst }; subcontractor.m_uHandle != pContext->m_Subcontractors.m_uLast; subcontractor.m_uHandle += 4)
			{
				CDPersistentSubcontractor* pRecord = NativeMethods.GetSubcontractor(&subcontractor);
				Print("verified", new string(pRecord->m_szUTR), pRecord->m_eMatched, pRecord->m_eTaxTreatment, new string(pRecord->m_szVerificationNumber));
			}
		}
		break;
	case "cis-return":
		CISReturnDataProvider pReturn = new CISReturnDataProvider();
		pReturn.Initialise(pContext);
		ICISReturnDataProvider1 cisReturn = pReturn;
		pNotify = pReturn;
		Print("contractor", cisReturn.Contractor.UTR, cisReturn.Contractor.AOref);
		Print("declarations", cisReturn.EmploymentStatusDeclaration, cisReturn.VerificationDeclaration, cisReturn.InformationCorrectDeclaration, cisReturn.InactivityDeclaration);
		while(cisReturn.Iterator.MoveNext())
		{
			Print("subcontractor", cisReturn.Subcontractor.Forename, cisReturn.Subcontractor.Surname, cisReturn.Subcontractor.UTR, cisReturn.TotalPayments, cisReturn.CostOfMaterials, cisReturn.TotalDeducted);
		}
		break;
	case "ec-sales-list":
		ECSalesListDataProvider pList = new ECSalesListDataProvider();
		pList.Initialise(pContext);
		IECSalesListDataProvider1 list = pList;
		pNotify = pList;
		while(list.Iterator.MoveNext())
		{
			Print("sale", list.ECSale.TotalValueOfSupplies);
		}
		if(answer.Length > 0)
		{
			IECSalesListAction1 action = pList.ResponseHandler;
			// Only the first answer row is read. The total is parsed with the invariant culture,
			// so "1234.5" reads as 1234.5, and the due date must be in yyyy-MM-dd form.
			string[] f = answer[0];
			(action.DeclarationReference, action.ReceiptTimestamp, action.SuccessfulLineCount, action.TotalAcknowledgedSales, action.DueDate) = (f[0], f[1], int.Parse(f[2]), double.Parse(f[3], CultureInfo.InvariantCulture), DateTime.ParseExact(f[4], "yyyy-MM-dd", CultureInfo.InvariantCulture));
			// The empty loop runs the iterator to its end before Execute.
			while(action.Iterator.MoveNext())
			{
			}
			action.Execute();
			// The due date is stored as an OLE Automation date and is turned back into a calendar
			// date for printing.
			Print("receipt", new string(pContext->m_szDeclarationReference), new string(pContext->m_szReceiptTimestamp), pContext->m_lSuccessfulLineCount, pContext->m_dfTotalAcknowledgedSales, DateTime.FromOADate(pContext->m_dtDueDate).ToString("yyyy-MM-dd"));
		}
		break;
	// This case never sets pNotify, so no completion step follows it.
	case "credentials":
		CredentialsDataProvider pCredentials = new CredentialsDataProvider();
		pCredentials.Initialise(pContext);
		ISubmissionCredentialsDataProvider1 credentials = pCredentials;
		Print("agent", credentials.IsAgentSubmission);
		Print("sender", credentials.SenderType);
		break;
	}
	if(pNotify != null)
	{
		// Completion is always reported as Success, and then the stored last-submitted date is
		// printed.
		SubmissionResult eResult = SubmissionResult.Success;
		pNotify.SubmissionComplete(ref eResult);
		Print("submitted", pContext->m_dtLastSubmitted.ToString("yyyy-MM-dd"));
	}
}

// Values are joined with single spaces and converted with the invariant culture, so the output
// does not depend on the machine's locale.
static void Print(params object[] values) => Console.WriteLine(string.Join(" ", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
