// Stand-in for the accounting application's native record layer: the submission context, its records and
// the references to them, and the NativeMethods calls that the providers make into it. Records and their
// strings live in unmanaged memory; a reference holds a 32-bit handle (0 for no record), handles are 4 apart,
// and each list that the context offers is the range of handles [first, last). LoadSubmissionContext builds
// a context from lines of text, standing in for the application's database.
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

public struct NativeHandleRange
{
	public uint m_uFirst;
	public uint m_uLast;
}

public unsafe struct CDPersistentESubmissionSettings
{
	public int m_nAgentSubmission;
	public int m_nSenderType;
	public char* m_szContractorUTR;
	public char* m_szAOref;
}

public struct CDPersistentCISReturn
{
	public int m_nEmploymentStatus;
	public int m_nVerification;
	public int m_nInactivity;
}

public unsafe struct CDPersistentSubcontractor
{
	public char* m_szForename;
	public char* m_szSurname;
	public char* m_szUTR;
	public CISResponseMatchedType1 m_eMatched;
	public CISResponseTaxTreatmentType1 m_eTaxTreatment;
	public char* m_szVerificationNumber;
}

public struct CDPersistentCISSubcontractorReturn
{
	public uint m_uSubcontractor;
	public double m_dfTotalPayments;
	public double m_dfCostOfMaterials;
	public double m_dfTotalDeducted;
}

public struct CDPersistentECSale
{
	public double m_dfTotalValueOfSupplies;
}

public unsafe struct CSubmissionContext
{
	public uint m_uSettings;
	public uint m_uCISReturn;
	public YesNoNAType1 m_eCISDeclaration;
	public CISRequestActionType1 m_eCISAction;
	public NativeHandleRange m_Subcontractors;
	public NativeHandleRange m_SubcontractorReturns;
	public NativeHandleRange m_ECSales;
	public DateTime m_dtLastSubmitted;
	public char* m_szDeclarationReference;
	public char* m_szReceiptTimestamp;
	public int m_lSuccessfulLineCount;
	public double m_dfTotalAcknowledgedSales;
	public double m_dtDueDate;
}

public static unsafe partial class NativeMethods
{
	private static readonly List<IntPtr> s_Records = new List<IntPtr>();

	private static void* Record(uint handle)
	{
		lock(s_Records)
		{
			return handle == 0 ? null : (void*)s_Records[(int)(handle / 4) - 1];
		}
	}

	private static uint AddRecord(void* pRecord)
	{
		lock(s_Records)
		{
			s_Records.Add((IntPtr)pRecord);
			return (uint)s_Records.Count * 4;
		}
	}

	private static char* Copy(string strValue)
	{
		return (char*)Marshal.StringToHGlobalUni(strValue);
	}

	// One line a record: "<kind>,<field>,...". Records of one kind get handles in order, so that each list is one range.
	public static CSubmissionContext* LoadSubmissionContext(IEnumerable<string> lines)
	{
		lock(s_Records)
		{
		CSubmissionContext* pContext = (CSubmissionContext*)@new((uint)sizeof(CSubmissionContext));
		string[][] records = lines.Where(l => l.Trim().Length > 0).Select(l => l.Split(',').Select(f => f.Trim()).ToArray()).ToArray();
		foreach(string kind in new[] { "settings", "request", "return", "subcontractor", "payment", "ecsale" })
		{
			NativeHandleRange* pRange = kind == "subcontractor" ? &pContext->m_Subcontractors : kind == "payment" ? &pContext->m_SubcontractorReturns : kind == "ecsale" ? &pContext->m_ECSales : null;
			if(pRange != null)
			{
				pRange->m_uFirst = pRange->m_uLast = (uint)s_Records.Count * 4 + 4;
			}
			foreach(string[] f in records.Where(r => r[0] == kind))
			{
				switch(kind)
				{
				case "settings":
					CDPersistentESubmissionSettings* pSettings = (CDPersistentESubmissionSettings*)@new((uint)sizeof(CDPersistentESubmissionSettings));
					pSettings->m_nAgentSubmission = int.Parse(f[1], CultureInfo.InvariantCulture);
					pSettings->m_nSenderType = int.Parse(f[2], CultureInfo.InvariantCulture);
					pSettings->m_szContractorUTR = Copy(f[3]);
					pSettings->m_szAOref = Copy(f[4]);
					pContext->m_uSettings = AddRecord(pSettings);
					break;
				case "request":
					pContext->m_eCISDeclaration = Enum.Parse<YesNoNAType1>(f[1]);
					pContext->m_eCISAction = Enum.Parse<CISRequestActionType1>(f[2]);
					break;
				case "return":
					CDPersistentCISReturn* pReturn = (CDPersistentCISReturn*)@new((uint)sizeof(CDPersistentCISReturn));
					pReturn->m_nEmploymentStatus = int.Parse(f[1], CultureInfo.InvariantCulture);
					pReturn->m_nVerification = int.Parse(f[2], CultureInfo.InvariantCulture);
					pReturn->m_nInactivity = int.Parse(f[3], CultureInfo.InvariantCulture);
					pContext->m_uCISReturn = AddRecord(pReturn);
					break;
				case "subcontractor":
					CDPersistentSubcontractor* pSubcontractor = (CDPersistentSubcontractor*)@new((uint)sizeof(CDPersistentSubcontractor));
					pSubcontractor->m_szForename = Copy(f[1]);
					pSubcontractor->m_szSurname = Copy(f[2]);
					pSubcontractor->m_szUTR = Copy(f[3]);
					pRange->m_uLast = AddRecord(pSubcontractor) + 4;
					break;
				case "payment":
					CDPersistentCISSubcontractorReturn* pPayment = (CDPersistentCISSubcontractorReturn*)@new((uint)sizeof(CDPersistentCISSubcontractorReturn));
					pPayment->m_uSubcontractor = FindSubcontractor(pContext, f[1]);
					pPayment->m_dfTotalPayments = double.Parse(f[2], CultureInfo.InvariantCulture);
					pPayment->m_dfCostOfMaterials = double.Parse(f[3], CultureInfo.InvariantCulture);
					pPayment->m_dfTotalDeducted = double.Parse(f[4], CultureInfo.InvariantCulture);
					pRange->m_uLast = AddRecord(pPayment) + 4;
					break;
				case "ecsale":
					CDPersistentECSale* pSale = (CDPersistentECSale*)@new((uint)sizeof(CDPersistentECSale));
					pSale->m_dfTotalValueOfSupplies = double.Parse(f[1], CultureInfo.InvariantCulture);
					pRange->m_uLast = AddRecord(pSale) + 4;
					break;
				}
			}
		}
		return pContext;
		}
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

	public static void* @new(uint size) { return NativeMemory.AllocZeroed(size); }
	public static void delete(void* p, uint size) { NativeMemory.Free(p); }

	public static void PrepareSubmissionContext(CSubmissionContext* pContext) { }
	public static void RecordLastSubmittedDate(CSubmissionContext* pContext) { pContext->m_dtLastSubmitted = DateTime.Today; }
	public static YesNoNAType1 GetCISDeclaration(CSubmissionContext* pContext) { return pContext->m_eCISDeclaration; }
	public static CISRequestActionType1 GetCISAction(CSubmissionContext* pContext) { return pContext->m_eCISAction; }
	public static void GetSettingsRef(CSubmissionContext* pContext, NativeRecord* pRef) { pRef->m_uHandle = pContext->m_uSettings; }
	public static void GetCISReturnRef(CSubmissionContext* pContext, NativeCISReturnRef* pRef) { pRef->m_uHandle = pContext->m_uCISReturn; }
	public static void GetSubcontractorRange(CSubmissionContext* pContext, uint* pFirst, uint* pLast) { *pFirst = pContext->m_Subcontractors.m_uFirst; *pLast = pContext->m_Subcontractors.m_uLast; }
	public static void GetSubcontractorReturnRange(CSubmissionContext* pContext, uint* pFirst, uint* pLast) { *pFirst = pContext->m_SubcontractorReturns.m_uFirst; *pLast = pContext->m_SubcontractorReturns.m_uLast; }
	public static void GetECSaleRange(CSubmissionContext* pContext, uint* pFirst, uint* pLast) { *pFirst = pContext->m_ECSales.m_uFirst; *pLast = pContext->m_ECSales.m_uLast; }

	public static bool HasSettings(NativeRecord* pRef) { return pRef->m_uHandle != 0; }
	public static CDPersistentESubmissionSettings* GetSettings(NativeRecord* pRef) { return (CDPersistentESubmissionSettings*)Record(pRef->m_uHandle); }
	public static void DestroySettingsRecord(NativeRecord* pRef) { pRef->m_uHandle = 0; }
	public static int GetAgentSubmissionFlag(CDPersistentESubmissionSettings* pSettings) { return pSettings->m_nAgentSubmission; }
	public static int GetSenderType(CDPersistentESubmissionSettings* pSettings) { return pSettings->m_nSenderType; }
	public static char* GetContractorUTR(CDPersistentESubmissionSettings* pSettings) { return pSettings->m_szContractorUTR; }
	public static char* GetAccountsOfficeReference(CDPersistentESubmissionSettings* pSettings) { return pSettings->m_szAOref; }

	public static CDPersistentCISReturn* GetCISReturnRecord(NativeCISReturnRef* pRef) { return (CDPersistentCISReturn*)Record(pRef->m_uHandle); }
	public static void DestroyCISReturnRef(NativeCISReturnRef* pRef) { pRef->m_uHandle = 0; }
	public static int GetEmploymentStatusFlag(CDPersistentCISReturn* pReturn) { return pReturn->m_nEmploymentStatus; }
	public static int GetVerificationFlag(CDPersistentCISReturn* pReturn) { return pReturn->m_nVerification; }
	public static int GetInactivityFlag(CDPersistentCISReturn* pReturn) { return pReturn->m_nInactivity; }

	public static void AssignSubcontractorReturnRef(NativeSubcontractorReturnRef* pRef, uint handle) { pRef->m_uHandle = handle; }
	public static bool HasSubcontractorReturn(NativeSubcontractorReturnRef* pRef) { return pRef->m_uHandle != 0; }
	public static CDPersistentCISSubcontractorReturn* GetSubcontractorReturn(NativeSubcontractorReturnRef* pRef) { return (CDPersistentCISSubcontractorReturn*)Record(pRef->m_uHandle); }
	public static void DestroySubcontractorReturnRef(NativeSubcontractorReturnRef* pRef) { pRef->m_uHandle = 0; }
	public static CDPersistentSubcontractor* GetReturnSubcontractor(CDPersistentCISSubcontractorReturn* pReturn) { return (CDPersistentSubcontractor*)Record(pReturn->m_uSubcontractor); }
	public static double* GetTotalPaymentsField(CDPersistentCISSubcontractorReturn* pReturn) { return &pReturn->m_dfTotalPayments; }
	public static double* GetCostOfMaterialsField(CDPersistentCISSubcontractorReturn* pReturn) { return &pReturn->m_dfCostOfMaterials; }
	public static double* GetTotalDeductedField(CDPersistentCISSubcontractorReturn* pReturn) { return &pReturn->m_dfTotalDeducted; }
	public static double GetTotalPaymentsValue(double* pField) { return *pField; }
	public static double GetCostOfMaterialsValue(double* pField) { return *pField; }
	public static double GetTotalDeductedValue(double* pField) { return *pField; }

	public static void AssignSubcontractorRef(NativeSubcontractorRef* pRef, uint handle) { pRef->m_uHandle = handle; }
	public static CDPersistentSubcontractor* GetSubcontractor(NativeSubcontractorRef* pRef) { return (CDPersistentSubcontractor*)Record(pRef->m_uHandle); }
	public static void DestroySubcontractorRef(NativeSubcontractorRef* pRef) { pRef->m_uHandle = 0; }
	public static char* GetForename(CDPersistentSubcontractor* pSubcontractor) { return pSubcontractor->m_szForename; }
	public static char* GetSurname(CDPersistentSubcontractor* pSubcontractor) { return pSubcontractor->m_szSurname; }
	public static char* GetUTR(CDPersistentSubcontractor* pSubcontractor) { return pSubcontractor->m_szUTR; }

	public static void AssignECSaleRef(NativeECSaleRef* pRef, uint handle) { pRef->m_uHandle = handle; }
	public static bool HasECSale(NativeECSaleRef* pRef) { return pRef->m_uHandle != 0; }
	public static CDPersistentECSale* GetECSale(NativeECSaleRef* pRef) { return (CDPersistentECSale*)Record(pRef->m_uHandle); }
	public static double GetTotalValueOfSupplies(CDPersistentECSale* pSale) { return pSale->m_dfTotalValueOfSupplies; }
}
