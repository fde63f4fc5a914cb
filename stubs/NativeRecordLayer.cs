// Stand-in for the accounting application's native record layer. Records live in unmanaged memory; a reference
// holds a handle (0 for none, records 4 apart), and each list of the context is a range of handles [first, last).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

public struct NativeRecord { public uint m_uHandle; }
public struct NativeCISReturnRef { public uint m_uHandle; }
public struct NativeSubcontractorRef { public uint m_uHandle; }
public struct NativeSubcontractorReturnRef { public uint m_uHandle; }
public struct NativeECSaleRef { public uint m_uHandle; }
public struct NativeHandleRange { public uint m_uFirst, m_uLast; }

public unsafe struct CDPersistentESubmissionSettings
{
	public int m_nAgentSubmission, m_nSenderType;
	public char* m_szContractorUTR, m_szAOref;
}

public struct CDPersistentCISReturn
{
	public int m_nEmploymentStatus, m_nVerification, m_nInactivity;
}

public unsafe struct CDPersistentSubcontractor
{
	public char* m_szForename, m_szSurname, m_szUTR, m_szVerificationNumber;
	public CISResponseMatchedType1 m_eMatched;
	public CISResponseTaxTreatmentType1 m_eTaxTreatment;
}

public struct CDPersistentCISSubcontractorReturn
{
	public uint m_uSubcontractor;
	public double m_dfTotalPayments, m_dfCostOfMaterials, m_dfTotalDeducted;
}

public struct CDPersistentECSale
{
	public double m_dfTotalValueOfSupplies;
}

public unsafe struct CSubmissionContext
{
	public uint m_uSettings, m_uCISReturn;
	public YesNoNAType1 m_eCISDeclaration;
	public CISRequestActionType1 m_eCISAction;
	public NativeHandleRange m_Subcontractors, m_SubcontractorReturns, m_ECSales;
	public DateTime m_dtLastSubmitted;
	public char* m_szDeclarationReference, m_szReceiptTimestamp;
	public int m_lSuccessfulLineCount;
	public double m_dfTotalAcknowledgedSales, m_dtDueDate;
}

public static unsafe partial class NativeMethods
{
	private static readonly List<IntPtr> s_Records = new List<IntPtr>();
	private static readonly string[] s_Kinds = { "settings", "request", "return", "subcontractor", "payment", "ecsale" };

	private static void* Record(uint handle) { lock(s_Records) return handle == 0 ? null : (void*)s_Records[(int)handle / 4 - 1]; }
	private static T* New<T>() where T : unmanaged => (T*)@new((uint)sizeof(T));
	private static char* Copy(string strValue) => (char*)Marshal.StringToHGlobalUni(strValue);
	private static double Number(string strValue) => double.Parse(strValue, CultureInfo.InvariantCulture);

	private static uint Add(void* pRecord)
	{
		s_Records.Add((IntPtr)pRecord);
		return (uint)s_Records.Count * 4;
	}

	private static void Append(NativeHandleRange* pList, uint handle)
	{
		pList->m_uFirst = pList->m_uFirst == 0 ? handle : pList->m_uFirst;
		pList->m_uLast = handle + 4;
	}

	// Builds a context from lines "<kind>,<field>,..." in place of the application's database.
	public static CSubmissionContext* LoadSubmissionContext(IEnumerable<string> lines)
	{
		CSubmissionContext* pContext = New<CSubmissionContext>();
		lock(s_Records)
		{
		foreach(string[] f in lines.Where(l => l.Trim() != "").Select(l => l.Split(',')).OrderBy(f => Array.IndexOf(s_Kinds, f[0])))
		{
			switch(f[0])
			{
			case "settings":
				CDPersistentESubmissionSettings* pSettings = New<CDPersistentESubmissionSettings>();
				(pSettings->m_nAgentSubmission, pSettings->m_nSenderType) = ((int)Number(f[1]), (int)Number(f[2]));
				pSettings->m_szContractorUTR = Copy(f[3]);
				pSettings->m_szAOref = Copy(f[4]);
				pContext->m_uSettings = Add(pSettings);
				break;
			case "request":
				pContext->m_eCISDeclaration = Enum.Parse<YesNoNAType1>(f[1]);
				pContext->m_eCISAction = Enum.Parse<CISRequestActionType1>(f[2]);
				break;
			case "return":
				CDPersistentCISReturn* pReturn = New<CDPersistentCISReturn>();
				(pReturn->m_nEmploymentStatus, pReturn->m_nVerification, pReturn->m_nInactivity) = ((int)Number(f[1]), (int)Number(f[2]), (int)Number(f[3]));
				pContext->m_uCISReturn = Add(pReturn);
				break;
			case "subcontractor":
				CDPersistentSubcontractor* pSubcontractor = New<CDPersistentSubcontractor>();
				pSubcontractor->m_szForename = Copy(f[1]);
				pSubcontractor->m_szSurname = Copy(f[2]);
				pSubcontractor->m_szUTR = Copy(f[3]);
				Append(&pContext->m_Subcontractors, Add(pSubcontractor));
				break;
			case "payment":
				CDPersistentCISSubcontractorReturn* pPayment = New<CDPersistentCISSubcontractorReturn>();
				pPayment->m_uSubcontractor = FindSubcontractor(pContext, f[1]);
				(pPayment->m_dfTotalPayments, pPayment->m_dfCostOfMaterials, pPayment->m_dfTotalDeducted) = (Number(f[2]), Number(f[3]), Number(f[4]));
				Append(&pContext->m_SubcontractorReturns, Add(pPayment));
				break;
			case "ecsale":
				CDPersistentECSale* pSale = New<CDPersistentECSale>();
				pSale->m_dfTotalValueOfSupplies = Number(f[1]);
				Append(&pContext->m_ECSales, Add(pSale));
				break;
			}
		}
		}
		return pContext;
	}

	// The handle of the context's subcontractor with this UTR, 0 when it holds none.
	public static uint FindSubcontractor(CSubmissionContext* pContext, string strUTR)
	{
		for(uint handle = pContext->m_Subcontractors.m_uFirst; handle != pContext->m_Subcontractors.m_uLast; handle += 4)
		{
			if(new string(((CDPersistentSubcontractor*)Record(handle))->m_szUTR) == strUTR)
			{
				return handle;
			}
		}
		return 0;
	}

	public static void* @new(uint size) => NativeMemory.AllocZeroed(size);
	public static void delete(void* p, uint size) => NativeMemory.Free(p);

	public static void PrepareSubmissionContext(CSubmissionContext* pContext) { }
	public static void RecordLastSubmittedDate(CSubmissionContext* pContext) => pContext->m_dtLastSubmitted = DateTime.Today;
	public static YesNoNAType1 GetCISDeclaration(CSubmissionContext* pContext) => pContext->m_eCISDeclaration;
	public static CISRequestActionType1 GetCISAction(CSubmissionContext* pContext) => pContext->m_eCISAction;
	public static void GetSettingsRef(CSubmissionContext* pContext, NativeRecord* pRef) => pRef->m_uHandle = pContext->m_uSettings;
	public static void GetCISReturnRef(CSubmissionContext* pContext, NativeCISReturnRef* pRef) => pRef->m_uHandle = pContext->m_uCISReturn;
	public static void GetSubcontractorRange(CSubmissionContext* pContext, uint* pFirst, uint* pLast) => (*pFirst, *pLast) = (pContext->m_Subcontractors.m_uFirst, pContext->m_Subcontractors.m_uLast);
	public static void GetSubcontractorReturnRange(CSubmissionContext* pContext, uint* pFirst, uint* pLast) => (*pFirst, *pLast) = (pContext->m_SubcontractorReturns.m_uFirst, pContext->m_SubcontractorReturns.m_uLast);
	public static void GetECSaleRange(CSubmissionContext* pContext, uint* pFirst, uint* pLast) => (*pFirst, *pLast) = (pContext->m_ECSales.m_uFirst, pContext->m_ECSales.m_uLast);

	// HMRC's answers: a CIS verification lands on the subcontractor with its UTR, an EC Sales List receipt on the context.
	public static void RecordCISVerification(CSubmissionContext* pContext, string strUTR, CISResponseMatchedType1 eMatched, CISResponseTaxTreatmentType1 eTaxTreatment, string strVerificationNumber)
	{
		CDPersistentSubcontractor* pSubcontractor = (CDPersistentSubcontractor*)Record(FindSubcontractor(pContext, strUTR));
		if(pSubcontractor != null)
		{
			pSubcontractor->m_eMatched = eMatched;
			pSubcontractor->m_eTaxTreatment = eTaxTreatment;
			pSubcontractor->m_szVerificationNumber = Copy(strVerificationNumber);
		}
	}

	public static void RecordECSalesListReceipt(CSubmissionContext* pContext, string strDeclarationReference, string strReceiptTimestamp, int lSuccessfulLineCount, double dfTotalAcknowledgedSales, double dtDueDate)
	{
		pContext->m_szDeclarationReference = Copy(strDeclarationReference);
		pContext->m_szReceiptTimestamp = Copy(strReceiptTimestamp);
		pContext->m_lSuccessfulLineCount = lSuccessfulLineCount;
		pContext->m_dfTotalAcknowledgedSales = dfTotalAcknowledgedSales;
		pContext->m_dtDueDate = dtDueDate;
	}

	public static bool HasSettings(NativeRecord* pRef) => pRef->m_uHandle != 0;
	public static CDPersistentESubmissionSettings* GetSettings(NativeRecord* pRef) => (CDPersistentESubmissionSettings*)Record(pRef->m_uHandle);
	public static void DestroySettingsRecord(NativeRecord* pRef) => pRef->m_uHandle = 0;
	public static int GetAgentSubmissionFlag(CDPersistentESubmissionSettings* pSettings) => pSettings->m_nAgentSubmission;
	public static int GetSenderType(CDPersistentESubmissionSettings* pSettings) => pSettings->m_nSenderType;
	public static char* GetContractorUTR(CDPersistentESubmissionSettings* pSettings) => pSettings->m_szContractorUTR;
	public static char* GetAccountsOfficeReference(CDPersistentESubmissionSettings* pSettings) => pSettings->m_szAOref;

	public static CDPersistentCISReturn* GetCISReturnRecord(NativeCISReturnRef* pRef) => (CDPersistentCISReturn*)Record(pRef->m_uHandle);
	public static void DestroyCISReturnRef(NativeCISReturnRef* pRef) => pRef->m_uHandle = 0;
	public static int GetEmploymentStatusFlag(CDPersistentCISReturn* pReturn) => pReturn->m_nEmploymentStatus;
	public static int GetVerificationFlag(CDPersistentCISReturn* pReturn) => pReturn->m_nVerification;
	public static int GetInactivityFlag(CDPersistentCISReturn* pReturn) => pReturn->m_nInactivity;

	public static void AssignSubcontractorReturnRef(NativeSubcontractorReturnRef* pRef, uint handle) => pRef->m_uHandle = handle;
	public static bool HasSubcontractorReturn(NativeSubcontractorReturnRef* pRef) => pRef->m_uHandle != 0;
	public static CDPersistentCISSubcontractorReturn* GetSubcontractorReturn(NativeSubcontractorReturnRef* pRef) => (CDPersistentCISSubcontractorReturn*)Record(pRef->m_uHandle);
	public static void DestroySubcontractorReturnRef(NativeSubcontractorReturnRef* pRef) => pRef->m_uHandle = 0;
	public static CDPersistentSubcontractor* GetReturnSubcontractor(CDPersistentCISSubcontractorReturn* pReturn) => (CDPersistentSubcontractor*)Record(pReturn->m_uSubcontractor);
	public static double* GetTotalPaymentsField(CDPersistentCISSubcontractorReturn* pReturn) => &pReturn->m_dfTotalPayments;
	public static double* GetCostOfMaterialsField(CDPersistentCISSubcontractorReturn* pReturn) => &pReturn->m_dfCostOfMaterials;
	public static double* GetTotalDeductedField(CDPersistentCISSubcontractorReturn* pReturn) => &pReturn->m_dfTotalDeducted;
	public static double GetTotalPaymentsValue(double* pField) => *pField;
	public static double GetCostOfMaterialsValue(double* pField) => *pField;
	public static double GetTotalDeductedValue(double* pField) => *pField;

	public static void AssignSubcontractorRef(NativeSubcontractorRef* pRef, uint handle) => pRef->m_uHandle = handle;
	public static CDPersistentSubcontractor* GetSubcontractor(NativeSubcontractorRef* pRef) => (CDPersistentSubcontractor*)Record(pRef->m_uHandle);
	public static void DestroySubcontractorRef(NativeSubcontractorRef* pRef) => pRef->m_uHandle = 0;
	public static char* GetForename(CDPersistentSubcontractor* pSubcontractor) => pSubcontractor->m_szForename;
	public static char* GetSurname(CDPersistentSubcontractor* pSubcontractor) => pSubcontractor->m_szSurname;
	public static char* GetUTR(CDPersistentSubcontractor* pSubcontractor) => pSubcontractor->m_szUTR;

	public static void AssignECSaleRef(NativeECSaleRef* pRef, uint handle) => pRef->m_uHandle = handle;
	public static bool HasECSale(NativeECSaleRef* pRef) => pRef->m_uHandle != 0;
	public static CDPersistentECSale* GetECSale(NativeECSaleRef* pRef) => (CDPersistentECSale*)Record(pRef->m_uHandle);
	public static double GetTotalValueOfSupplies(CDPersistentECSale* pSale) => pSale->m_dfTotalValueOfSupplies;
}
