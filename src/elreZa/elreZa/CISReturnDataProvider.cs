/*
 * Presents a native CIS return and its subcontractor returns to the submission process, and acts
 * as its own iterator over the subcontractors. Initialise allocates a 16-byte native block that
 * holds the return reference at its start, an end position at offset 4, a current position at
 * offset 8 and a current subcontractor reference at offset 12. MoveNext walks the positions, and
 * the payment properties read through the reference at offset 12. FreeImpl releases the block from
 * Dispose or the finalizer.
 */
using System;
using System.Runtime.InteropServices;

public class CISReturnDataProvider : ICISReturnDataProvider1, IOutgoingFormDataProvider, ISubmissionProcessNotify1, ISubmissionProcessNotify2, IIterator1, IDisposable
{
private unsafe CSubmissionContext* m_pContext;
private SubcontractorReturnDataProvider m_pCurrentSC;
private ContractorDataProvider2 m_pContractor;
private unsafe CISReturnDataProviderImpl* m_pImpl;

~CISReturnDataProvider()
{
	Dispose(false);
}

private unsafe void FreeImpl()
{
	CISReturnDataProviderImpl* pImpl = m_pImpl;
	if(pImpl != null)
	{
		NativeMethods.DestroyCISReturnImpl(pImpl);
		NativeMethods.delete(pImpl, 16u);
	}
	// Nulling the pointer after the free makes a repeated Dispose find null and free nothing.
	m_pImpl = null;
	// KeepAlive holds the object reachable until the native calls have returned, so the finalizer
	// cannot run FreeImpl during them; each native-calling member here ends the same way.
	GC.KeepAlive(this);
}

public virtual IContractorDataProvider1 Contractor
{
get
{
	return m_pContractor;
}
}
public virtual unsafe YesNoNAType1 EmploymentStatusDeclaration
{
get
{
	CDPersistentCISReturn* pReturn = NativeMethods.GetCISReturnRecord((NativeCISReturnRef*)m_pImpl);
	// A zero flag reports Yes here and in VerificationDeclaration, while InactivityDeclaration
	// maps zero to No.
	if(NativeMethods.GetEmploymentStatusFlag(pReturn) == 0)
	{
		GC.KeepAlive(this);
		return YesNoNAType1.Yes;
	}
	GC.KeepAlive(this);
	return YesNoNAType1.No;
}
}
public virtual unsafe YesNoNAType1 VerificationDeclaration
{
get
{
	CDPersistentCISReturn* pReturn = NativeMethods.GetCISReturnRecord((NativeCISReturnRef*)m_pImpl);
	if(NativeMethods.GetVerificationFlag(pReturn) == 0)
	{
		GC.KeepAlive(this);
		return YesNoNAType1.Yes;
	}
	GC.KeepAlive(this);
	return YesNoNAType1.No;
}
}
public virtual YesNoNAType1 InformationCorrectDeclaration
{
get
{
	return YesNoNAType1.Yes;
}
}
public virtual unsafe YesNoNAType1 InactivityDeclaration
{
get
{
	CDPersistentCISReturn* pReturn = NativeMethods.GetCISReturnRecord((NativeCISReturnRef*)m_pImpl);
	if(NativeMethods.GetInactivityFlag(pReturn) == 0)
	{
		GC.KeepAlive(this);
		return YesNoNAType1.No;
	}
	GC.KeepAlive(this);
	return YesNoNAType1.Yes;
}
}
public virtual unsafe bool MoveNext()
{
	CISReturnDataProviderImpl* pImpl = m_pImpl;
	uint current = *(uint*)((byte*)pImpl + 8);
	NativeSubcontractorReturnRef* pCurrent = (NativeSubcontractorReturnRef*)((byte*)pImpl + 12);
	// Positions advance by 4 per call until they equal the end: with start s and end s+8, the
	// first two calls return true and the third returns false.
	if(current != *(uint*)((byte*)pImpl + 4))
	{
		NativeMethods.AssignSubcontractorReturnRef(pCurrent, current);
		*(int*)((byte*)m_pImpl + 8) += 4;
		// Each subcontractor gets a new provider, given the reference slot at offset 12, which
		// this method reassigns on every call.
		m_pCurrentSC = new SubcontractorReturnDataProvider();
		m_pCurrentSC.Initialise(pCurrent);
		GC.KeepAlive(this);
		return true;
	}
	// At the end the current reference is assigned 0, while m_pCurrentSC keeps the last provider.
	NativeMethods.AssignSubcontractorReturnRef(pCurrent, 0);
	GC.KeepAlive(this);
	return false;
}
public virtual IIterator1 Iterator
{
get
{
	return this;
}
}
public virtual ISubcontractorDataProvider1 Subcontractor
{
get
{
	return m_pCurrentSC;
}
}
public virtual unsafe double TotalPayments
{
get
{
	NativeSubcontractorReturnRef* pCurrent = (NativeSubcontractorReturnRef*)((byte*)m_pImpl + 12);
	// When no subcontractor return is referenced the total reads as 0.0; CostOfMaterials and
	// TotalDeducted follow the same rule.
	if(NativeMethods.HasSubcontractorReturn(pCurrent))
	{
		CDPersistentCISSubcontractorReturn* pReturn = NativeMethods.GetSubcontractorReturn(pCurrent);
		double dfValue = NativeMethods.GetTotalPaymentsValue(NativeMethods.GetTotalPaymentsField(pReturn));
		GC.KeepAlive(this);
		return dfValue;
	}
	GC.KeepAlive(this);
	return 0.0;
}
}
public virtual unsafe double CostOfMaterials
{
get
{
	NativeSubcontractorReturnRef* pCurrent = (NativeSubcontractorReturnRef*)((byte*)m_pImpl + 12);
	if(NativeMethods.HasSubcontractorReturn(pCurrent))
	{
		CDPersistentCISSubcontractorReturn* pReturn = NativeMethods.GetSubcontractorReturn(pCurrent);
		double dfValue = NativeMethods.GetCostOfMaterialsValue(NativeMethods.GetCostOfMaterialsField(pReturn));
		GC.KeepAlive(this);
		return dfValue;
	}
	GC.KeepAlive(this);
	return 0.0;
}
}
public virtual unsafe double TotalDeducted
{
get
{
	NativeSubcontractorReturnRef* pCurrent = (NativeSubcontractorReturnRef*)((byte*)m_pImpl + 12);
	if(NativeMethods.HasSubcontractorReturn(pCurrent))
	{
		CDPersistentCISSubcontractorReturn* pReturn = NativeMethods.GetSubcontractorReturn(pCurrent);
		double dfValue = NativeMethods.GetTotalDeductedValue(NativeMethods.GetTotalDeductedField(pReturn));
		GC.KeepAlive(this);
		return dfValue;
	}
	GC.KeepAlive(this);
	return 0.0;
}
}

public virtual void SubmissionPosted()
{
}
public virtual unsafe void SubmissionComplete([In][Out] ref SubmissionResult eResult)
{
	if(eResult == SubmissionResult.Success)
	{
		NativeMethods.RecordLastSubmittedDate(m_pContext);
	}
	GC.KeepAlive(this);
}
public unsafe void Initialise(/*native*/ CSubmissionContext* pContext)
{
	m_pContext = pContext;
	NativeMethods.PrepareSubmissionContext(pContext);
	m_pContractor = new ContractorDataProvider2();
	m_pContractor.Initialise(pContext);
	CISReturnDataProviderImpl* pImpl = (CISReturnDataProviderImpl*)NativeMethods.@new(16u);
	NativeMethods.GetCISReturnRef(pContext, (NativeCISReturnRef*)pImpl);
	// The range call writes the start position to offset 8 and the end to offset 4, and the block
	// is stored in m_pImpl only once filled.
	NativeMethods.GetSubcontractorReturnRange(pContext, (uint*)((byte*)pImpl + 8), (uint*)((byte*)pImpl + 4));
	m_pImpl = pImpl;
	GC.KeepAlive(this);
}

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
{
	// Both the disposing and finalizer paths only free the native block; bDisposing is not
	// consulted.
	FreeImpl();
}

public void Dispose()
{
	Dispose(true);
	GC.SuppressFinalize(this);
}
}
