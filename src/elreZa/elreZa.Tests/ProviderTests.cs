using System;
using System.Collections.Generic;
using Xunit;

public unsafe class ProviderTests
{
	private static CSubmissionContext* Load(params string[] lines) => NativeMethods.LoadSubmissionContext(lines);

	private static readonly string[] s_Records =
	{
		"settings,1,3,1234567890,123PA00012345", "request,Yes,Match", "return,0,0,0",
		"subcontractor,Ann,Brick,1111111111", "subcontractor,Bob,Slate,2222222222",
		"payment,2222222222,1000.50,200.25,160.05", "payment,1111111111,500,0,100",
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
		Assert.Equal(new[] { "Ann Brick 1111111111", "Bob Slate 2222222222" }, lines);
	}

	[Fact]
	public void CISReturnReadsDeclarationsAndEachSubcontractorReturn()
	{
		CISReturnDataProvider pProvider = new CISReturnDataProvider();
		pProvider.Initialise(Load(s_Records));
		ICISReturnDataProvider1 pReturn = pProvider;
		Assert.Equal(("1234567890", YesNoNAType1.Yes, YesNoNAType1.Yes, YesNoNAType1.Yes, YesNoNAType1.No), (pReturn.Contractor.UTR, pReturn.EmploymentStatusDeclaration, pReturn.VerificationDeclaration, pReturn.InformationCorrectDeclaration, pReturn.InactivityDeclaration));
		List<string> lines = new List<string>();
		while(pReturn.Iterator.MoveNext())
		{
			lines.Add(FormattableString.Invariant($"{pReturn.Subcontractor.Forename} {pReturn.Subcontractor.UTR} {pReturn.TotalPayments} {pReturn.CostOfMaterials} {pReturn.TotalDeducted}"));
		}
		Assert.Equal(new[] { "Bob 2222222222 1000.5 200.25 160.05", "Ann 1111111111 500 0 100" }, lines);
	}

	[Fact]
	public void CISReturnDeclarationsTurnOverWhenTheirFlagsAreSet()
	{
		CISReturnDataProvider pProvider = new CISReturnDataProvider();
		pProvider.Initialise(Load("return,1,1,1"));
		Assert.Equal((YesNoNAType1.No, YesNoNAType1.No, YesNoNAType1.Yes), (pProvider.EmploymentStatusDeclaration, pProvider.VerificationDeclaration, pProvider.InactivityDeclaration));
	}

	[Fact]
	public void CISReturnTotalsAreZeroWhenNoSubcontractorReturnIsCurrent()
	{
		CISReturnDataProvider pProvider = new CISReturnDataProvider();
		pProvider.Initialise(Load("subcontractor,Ann,Brick,1", "payment,1,500,50,100"));
		Assert.Equal((0.0, 0.0, 0.0), (pProvider.TotalPayments, pProvider.CostOfMaterials, pProvider.TotalDeducted));
		Assert.True(pProvider.MoveNext());
		Assert.False(pProvider.MoveNext());
		Assert.Equal((0.0, 0.0, 0.0), (pProvider.TotalPayments, pProvider.CostOfMaterials, pProvider.TotalDeducted));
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
		Assert.Equal(new[] { 100.5, 20.0 }, ReadSales(s_Records));
	}

	[Fact]
	public void ECSalesListSkipsZeroSalesAtTheEnd()
	{
		Assert.Equal(new[] { 5.0 }, ReadSales("ecsale,5", "ecsale,0", "ecsale,0"));
	}

	[Theory]
	[InlineData("settings,1,3,1,1", true, SubmissionSenderType1.Bureau)]
	[InlineData("settings,0,1,1,1", false, SubmissionSenderType1.Individual)]
	[InlineData("settings,0,2,1,1", false, SubmissionSenderType1.Agent)]
	[InlineData("settings,0,4,1,1", false, SubmissionSenderType1.Partnership)]
	[InlineData("settings,0,5,1,1", false, SubmissionSenderType1.Government)]
	[InlineData("settings,0,6,1,1", false, SubmissionSenderType1.Other)]
	[InlineData("settings,0,7,1,1", false, SubmissionSenderType1.Trust)]
	[InlineData("settings,0,0,1,1", false, SubmissionSenderType1.Company)]
	[InlineData("settings,0,9,1,1", false, SubmissionSenderType1.Company)]
	public void CredentialsReadAgentFlagAndSenderType(string strSettings, bool bAgent, SubmissionSenderType1 eSenderType)
	{
		CredentialsDataProvider pProvider = new CredentialsDataProvider();
		pProvider.Initialise(Load(strSettings));
		ISubmissionCredentialsDataProvider1 pCredentials = pProvider;
		Assert.Equal((bAgent, eSenderType), (pCredentials.IsAgentSubmission, pCredentials.SenderType));
	}

	[Fact]
	public void CredentialsAreNoAgentSubmissionWithoutSettings()
	{
		CredentialsDataProvider pProvider = new CredentialsDataProvider();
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
			pContext->m_dtLastSubmitted = default;
			SubmissionResult eResult = SubmissionResult.Failure;
			pNotify.SubmissionComplete(ref eResult);
			Assert.Equal(default, pContext->m_dtLastSubmitted);
			eResult = SubmissionResult.Success;
			pNotify.SubmissionComplete(ref eResult);
			Assert.Equal(DateTime.Today, pContext->m_dtLastSubmitted);
		}
	}
}
