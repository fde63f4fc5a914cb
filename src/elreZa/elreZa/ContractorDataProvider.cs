/*
 * Exposes contractor settings from a submission context through the contractor and employer
 * provider interfaces. Initialise allocates a 4-byte native block, which GetSettingsRef fills from
 * the context. UTR and AOref read through that block and copy the native text into new managed
 * strings; the remaining employer members return fixed empty values, None or null. FreeImpl
 * releases the block once, whether Dispose or the finalizer gets there first.
 */
using System;
using System.Runtime.InteropServices;

public class ContractorDataProvider2 : IContractorDataProvider1, IEmployerDataProvider1, IEmployerDataProvider2, IEmployerDataProvider3, IEmployerDataProvider4, IOutgoingFormDataProvider, IDisposable
{
private unsafe ContractorDataProvider2Impl* m_pImpl;

~ContractorDataProvider2()
{
	Dispose(false);
}

private void OnDispose()
{
	FreeImpl();
}

private unsafe void FreeImpl()
{
	ContractorDataProvider2Impl* pImpl = m_pImpl;
	if(pImpl != null)
	{
		NativeMethods.DeleteContractorImpl(pImpl, 1u);
	}
	m_pImpl = null;
	GC.KeepAlive(this);
}

public virtual unsafe string UTR
{
get
{
	string strValue = new string(NativeMethods.GetContractorUTR(NativeMethods.GetSettings((NativeRecord*)m_pImpl)));
	// GC.KeepAlive keeps the object reachable until the native read returns, so the finalizer
	// cannot free m_pImpl while it is still in use.
	GC.KeepAlive(this);
	return strValue;
}
}
public virtual unsafe string AOref
{
get
{
	string strValue = new string(NativeMethods.GetAccountsOfficeReference(NativeMethods.GetSettings((NativeRecord*)m_pImpl)));
	GC.KeepAlive(this);
	return strValue;
}
}
public virtual IAddress1 EmployerAddress
{
get
{
	return null;
}
}
public virtual string ECON
{
get
{
	return "";
}
}
public virtual string NonPAYETaxReference
{
get
{
	return "";
}
}
public virtual NonPAYETaxReferenceType NonPAYETaxReferenceType
{
get
{
	return NonPAYETaxReferenceType.None;
}
}

public unsafe void Initialise(/*native*/ CSubmissionContext* pContext)
{
	ContractorDataProvider2Impl* pImpl = (ContractorDataProvider2Impl*)NativeMethods.@new(4u);
	NativeMethods.GetSettingsRef(pContext, (NativeRecord*)pImpl);
	m_pImpl = pImpl;
	GC.KeepAlive(this);
}

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
{
	if(bDisposing)
	{
		OnDispose();
	}
	else
	{
		FreeImpl();
	}
}

public void Dispose()
{
	Dispose(true);
	GC.SuppressFinalize(this);
}
}
