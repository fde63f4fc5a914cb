// Stand-in for the e-submission component's API: the enums and interfaces its engine reads the providers through.
using System.Runtime.InteropServices;

public enum YesNoNAType1 { Yes, No, NA }
public enum CISRequestActionType1 { Verify, Match }
public enum SubmissionResult { Success, Failure }
public enum SubmissionSenderType1 { Individual, Company, Agent, Bureau, Partnership, Trust, Government, Other }
public enum NonPAYETaxReferenceType { None }
public enum CISResponseMatchedType1 { Matched, Unmatched }
public enum CISResponseTaxTreatmentType1 { Gross, Net, Unmatched }

public interface IIterator1
{
	bool MoveNext();
}

public interface IOutgoingFormData
{
}

public interface IOutgoingFormDataProvider
{
}

public interface ISubmissionProcessNotify1
{
	void SubmissionPosted();
}

public interface ISubmissionProcessNotify2
{
	void SubmissionComplete([In][Out] ref SubmissionResult eResult);
}

public interface IAddress1
{
	string Line1 { get; }
	string Line2 { get; }
	string Line3 { get; }
	string Line4 { get; }
	string Line5 { get; }
	string Country { get; }
	string Postcode { get; }
}

public interface IEmployerDataProvider1
{
	IAddress1 EmployerAddress { get; }
}

public interface IEmployerDataProvider2
{
	string ECON { get; }
}

public interface IEmployerDataProvider3
{
	string NonPAYETaxReference { get; }
}

public interface IEmployerDataProvider4
{
	NonPAYETaxReferenceType NonPAYETaxReferenceType { get; }
}

public interface IContractorDataProvider1
{
	string UTR { get; }
	string AOref { get; }
}

public interface ISubcontractorDataProvider1
{
	string Title { get; }
	string Forename { get; }
	string Surname { get; }
	string UTR { get; }
	IAddress1 Address { get; }
	string Telephone { get; }
}

public interface ISubcontractorPartnershipDataProvider1
{
}

public interface ICISResponseAction1
{
	IIterator1 Iterator { get; }
	string UTR { set; }
	CISResponseMatchedType1 Matched { set; }
	CISResponseTaxTreatmentType1 TaxTreatment { set; }
	string VerificationNumber { set; }
	void Execute();
}

public interface ICISRequestDataProvider1
{
	IContractorDataProvider1 Contractor { get; }
	YesNoNAType1 Declaration { get; }
	CISRequestActionType1 Action { get; }
	IIterator1 Iterator { get; }
	ISubcontractorDataProvider1 Subcontractor { get; }
	ICISResponseAction1 ResponseHandler { get; }
}

public interface ICISReturnDataProvider1
{
	IContractorDataProvider1 Contractor { get; }
	YesNoNAType1 EmploymentStatusDeclaration { get; }
	YesNoNAType1 VerificationDeclaration { get; }
	YesNoNAType1 InformationCorrectDeclaration { get; }
	YesNoNAType1 InactivityDeclaration { get; }
	IIterator1 Iterator { get; }
	ISubcontractorDataProvider1 Subcontractor { get; }
	double TotalPayments { get; }
	double CostOfMaterials { get; }
	double TotalDeducted { get; }
}

public interface IECSaleDataProvider1
{
	double TotalValueOfSupplies { get; }
}

public interface IECSalesListAction1
{
	string DeclarationReference { set; }
	string ReceiptTimestamp { set; }
	int SuccessfulLineCount { set; }
	double TotalAcknowledgedSales { set; }
	System.DateTime DueDate { set; }
	IIterator1 Iterator { get; }
	void Execute();
}

public interface IECSalesListDataProvider1
{
	IIterator1 Iterator { get; }
	IECSaleDataProvider1 ECSale { get; }
}

public interface IECSalesListDataProvider2
{
	IECSalesListAction1 ResponseHandler { get; }
}

public interface ISubmissionCredentialsDataProvider1
{
	bool IsAgentSubmission { get; }
	SubmissionSenderType1 SenderType { get; }
}

public interface ISubmissionCredentialsDataProvider2
{
	string ContactTelephone { get; }
}

public interface ISubmissionCredentialsDataProvider3
{
	IAddress1 AgentAddress { get; }
}
