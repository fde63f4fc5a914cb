/*
 * Exercises the submission data providers against contexts that the stub loader builds from
 * comma-separated record lines. Each test creates a provider, passes a context pointer to
 * Initialise and reads the provider through the component's interfaces. Lists are read by calling
 * Iterator.MoveNext until it returns false and reading the current-item properties after each
 * step. Response handlers work the other way: the test sets their properties, calls Execute and
 * then inspects the unmanaged context or subcontractor records directly. The class is unsafe
 * because contexts and records are raw pointers into unmanaged memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public unsafe class ProviderTests
{
	/// <summary>
	/// Each call allocates a new context, so providers share state only when a test keeps the
	/// returned pointer and passes it to each of them, as the submission and response tests do.
	/// </summary>
	private static CSubmissionContext* Load(params string[] lines) => NativeMethods.LoadSubmissionContext(lines);

	/// <summary>
	/// The loader sorts lines by kind, so lines of different kinds may come in any order, but lines
	/// of one kind keep their order: U2's payment comes before U1's, and the ecsale values are
	/// 100.5, 0 and 20. The settings line carries agent flag 1, sender type 3, contractor UTR and
	/// AOref.
	/// </summary>
	private static readonly string[] s_Records =
	{
		"settings,1,3,1234567890,123PA00012345", "request,Yes,Match", "return,0,0,0",
		"subcontractor,Ann,Brick,U1", "subcontractor,Bob,Slate,U2",
		"payment,U2,1000.50,200.25,160.05", "payment,U1,500,0,100",
		"ecsale,100.5", "ecsale,0", "ecsale,20",
	};

	[Fact]
	public void CISRequestReadsContractorDeclarationActionAndEachSubcontractor()
	{
		CISRequestDataProvider pProvider = new CISRequestDataProvider();
		pProvider.Initialise(Load(s_Records));
		ICISRequestDataProvider1 pRequest = pProvider;
		Assert.Equal(("1234567890", "123PA00012345", YesNoNAType1.Yes, CISRequestActionType1.Match), (pRequest.Contractor.UTR, pRequest.Contractor.AOref, pRequest.Declaration, pRequest.Action));
		List<string> lines = new List<string>();
		while(pRequest.Iterator.MoveNext())
		{
			lines.Add($"{pRequest.Subcontractor.Forename} {pRequest.Subcontractor.Surname} {pRequest.Subcontractor.UTR}");
		}
		// The expected order follows the subcontractor lines, Ann then Bob.
		Assert.Equal(new[] { "Ann Brick U1", "Bob Slate U2" }, lines);
	}

	[Fact]
	public void CISReturnReadsDeclarationsAndEachSubcontractorReturn()
	{
		CISReturnDataProvider pProvider = new CISReturnDataProvider();
		pProvider.Initialise(Load(s_Records));
		ICISReturnDataProvider1 pReturn = pProvider;
		Assert.Equal(("1234567890", YesNoNAType1.Yes, YesNoNAType1.Yes, YesNoNAType1.Yes, YesNoNAType1.No), (pReturn.Contractor.UTR, pReturn.EmploymentStatusDeclaration, pReturn.VerificationDeclaration, pReturn.InformationCorrectDeclaration, pReturn.InactivityDeclaration));
		// Before the first MoveNext there is no current subcontractor return, and the test expects
		// the three totals to add up to zero.
		Assert.Equal(0.0, pReturn.TotalPayments + pReturn.CostOfMaterials + pReturn.TotalDeducted);
		List<string> lines = new List<string>();
		while(pReturn.Iterator.MoveNext())
		{
			lines.Add(FormattableString.Invariant($"{pReturn.Subcontractor.Forename} {pReturn.Subcontractor.UTR} {pReturn.TotalPayments} {pReturn.CostOfMaterials} {pReturn.TotalDeducted}"));
		}
		// The order follows the payment lines, not the subcontractor lines: U2's payment is listed
		// first, so Bob comes before Ann. Invariant keeps the decimal point a dot whatever the
		// current culture.
		Assert.Equal(new[] { "Bob U2 1000.5 200.25 160.05", "Ann U1 500 0 100" }, lines);
		// Once MoveNext has returned false, the totals are expected to read as zero again.
		Assert.Equal(0.0, pReturn.TotalPayments + pReturn.CostOfMaterials + pReturn.TotalDeducted);
	}

	[Fact]
	public void CISReturnDeclarationsTurnOverWhenTheirFlagsAreSet()
	{
		CISReturnDataProvider pProvider = new CISReturnDataProvider();
		pProvider.Initialise(Load("return,1,1,1"));
		// With flags 0,0,0 the shared records give Yes, Yes and No, and setting each flag to 1 is
		// expected to give No, No and Yes.
		Assert.Equal((YesNoNAType1.No, YesNoNAType1.No, YesNoNAType1.Yes), (pProvider.EmploymentStatusDeclaration, pProvider.VerificationDeclaration, pProvider.InactivityDeclaration));
	}

	private static List<double> ReadSales(params string[] lines)
	{
		ECSalesListDataProvider pProvider = new ECSalesListDataProvider();
		pProvider.Initialise(Load(lines));
		IECSalesListDataProvider1 pList = pProvider;
		List<double> values = new List<double>();
		while(pList.Iterator.MoveNext())
		{
			values.Add(pList.ECSale.TotalValueOfSupplies);
		}
		return values;
	}

	[Fact]
	public void ECSalesListReadsEachSaleWithAValue()
	{
		// The shared records hold 100.5, 0 and 20, and the zero sale is expected to be skipped.
		// The second case shows that zeros at the end of the list are skipped too.
		Assert.Equal(new[] { 100.5, 20.0 }, ReadSales(s_Records));
		Assert.Equal(new[] { 5.0 }, ReadSales("ecsale,5", "ecsale,0", "ecsale,0"));
	}

	[Fact]
	public void CredentialsReadAgentFlagAndEachSenderTypeNumber()
	{
		// Nine names, with Company both first and last, so sender type numbers 0 to 8 are covered.
		// Each number is expected to map to the name at that position, not to the enum's own
		// value: number 0 gives Company, although (SubmissionSenderType1)0 is Individual.
		string[] senderTypes = "Company Individual Agent Bureau Partnership Government Other Trust Company".Split(' ');
		for(int nSenderType = 0; nSenderType < senderTypes.Length; nSenderType++)
		{
			CredentialsDataProvider pProvider = new CredentialsDataProvider();
			// The agent flag alternates 0 and 1 with the sender type. For nSenderType 3 the line
			// is settings,1,3,1,1, which expects an agent submission from a Bureau.
			pProvider.Initialise(Load($"settings,{nSenderType % 2},{nSenderType},1,1"));
			ISubmissionCredentialsDataProvider1 pCredentials = pProvider;
			Assert.Equal((nSenderType % 2 == 1, Enum.Parse<SubmissionSenderType1>(senderTypes[nSenderType])), (pCredentials.IsAgentSubmission, pCredentials.SenderType));
		}
	}

	[Fact]
	public void CredentialsAreNoAgentSubmissionWithoutSettings()
	{
		CredentialsDataProvider pProvider = new CredentialsDataProvider();
		// With no settings line, the context's settings handle stays 0.
		pProvider.Initialise(Load("ecsale,1"));
		Assert.False(pProvider.IsAgentSubmission);
	}

	[Fact]
	public void SubmissionCompleteRecordsTheDateOnSuccessOnly()
	{
		CSubmissionContext* pContext = Load(s_Records);
		CISRequestDataProvider pRequest = new CISRequestDataProvider();
		CISReturnDataProvider pReturn = new CISReturnDataProvider();
		ECSalesListDataProvider pList = new ECSalesListDataProvider();
		pRequest.Initialise(pContext);
		pReturn.Initialise(pContext);
		pList.Initialise(pContext);
		foreach(ISubmissionProcessNotify2 pNotify in new ISubmissionProcessNotify2[] { pRequest, pReturn, pList })
		{
			// Reset for each provider, since all three share pContext and the previous provider
			// left today's date there.
			pContext->m_dtLastSubmitted = default;
			// Failure runs first so the test can show that the date stays unset; after Success the
			// date would already be today.
			foreach(SubmissionResult eResult in new[] { SubmissionResult.Failure, SubmissionResult.Success })
			{
				// A copy goes by ref so that a provider changing the result cannot alter eResult,
				// which the assertion uses.
				SubmissionResult eNotified = eResult;
				pNotify.SubmissionComplete(ref eNotified);
				Assert.Equal(eResult == SubmissionResult.Success ? DateTime.Today : default, pContext->m_dtLastSubmitted);
			}
		}
	}

	[Fact]
	public void CISResponseLandsOnEachSubcontractorWithItsUTR()
	{
		CSubmissionContext* pContext = Load(s_Records);
		CISRequestDataProvider pProvider = new CISRequestDataProvider();
		pProvider.Initialise(pContext);
		ICISResponseAction1 pResponse = pProvider.ResponseHandler;
		// The responses come in a different order from the subcontractor lines, and U9 matches no
		// subcontractor, so only a lookup by UTR puts each answer on the right record.
		foreach(string[] f in new[] { "U2,Matched,Gross,V1", "U1,Unmatched,Unmatched,V2", "U9,Matched,Net,V3" }.Select(l => l.Split(',')))
		{
			// Each response needs a successful MoveNext before its fields are set.
			Assert.True(pResponse.Iterator.MoveNext());
			(pResponse.UTR, pResponse.Matched, pResponse.TaxTreatment, pResponse.VerificationNumber) = (f[0], Enum.Parse<CISResponseMatchedType1>(f[1]), Enum.Parse<CISResponseTaxTreatmentType1>(f[2]), f[3]);
		}
		pResponse.Execute();
		string Result(string strUTR)
		{
			// Reads the stored record back through a subcontractor reference built from the handle
			// found by UTR.
			NativeSubcontractorRef subcontractor = new NativeSubcontractorRef { m_uHandle = NativeMethods.FindSubcontractor(pContext, strUTR) };
			CDPersistentSubcontractor* pRecord = NativeMethods.GetSubcontractor(&subcontractor);
			return $"{pRecord->m_eMatched} {pRecord->m_eTaxTreatment} {new string(pRecord->m_szVerificationNumber)}";
		}
		Assert.Equal(("Unmatched Unmatched V2", "Matched Gross V1"), (Result("U1"), Result("U2")));
	}

	[Fact]
	public void ECSalesListAcknowledgementLandsOnTheContext()
	{
		CSubmissionContext* pContext = Load(s_Records);
		ECSalesListDataProvider pProvider = new ECSalesListDataProvider();
		pProvider.Initialise(pContext);
		// The handler is reached through IECSalesListDataProvider2, the interface that declares
		// ResponseHandler for the sales list.
		IECSalesListAction1 pAction = ((IECSalesListDataProvider2)pProvider).ResponseHandler;
		(pAction.DeclarationReference, pAction.ReceiptTimestamp, pAction.SuccessfulLineCount, pAction.TotalAcknowledgedSales, pAction.DueDate) = ("D1", "T1", 2, 120.5, new DateTime(2027, 1, 14));
		// Counts the acknowledgement iterator's steps. The expected count is 3, one per ecsale
		// line including the zero sale, whereas ReadSales over the same records yields only 2.
		int lLines = 0;
		while(pAction.Iterator.MoveNext())
		{
			lLines++;
		}
		pAction.Execute();
		// The context stores the due date as an OLE Automation date double, so FromOADate converts
		// it back for the comparison.
		Assert.Equal(("D1", "T1", 2, 120.5, new DateTime(2027, 1, 14), 3), (new string(pContext->m_szDeclarationReference), new string(pContext->m_szReceiptTimestamp), pContext->m_lSuccessfulLineCount, pContext->m_dfTotalAcknowledgedSales, DateTime.FromOADate(pContext->m_dtDueDate), lLines));
	}
}
