/*
 * Exposes the subcontractor of one existing return through the subcontractor provider interface.
 * Initialise copies the word at pReturn into a fresh 4-byte native reference via
 * AssignSubcontractorReturnRef. Forename, Surname and UTR each go from that reference to the
 * return, then to its subcontractor, and copy the field into a managed string. Address is null,
 * and Title and Telephone are empty.
 */
using System;
using System.Runtime.InteropServices;

public class SubcontractorReturnDataProvider : ISubcontractorDataProvider1, IDisposable
{
private unsafe SubcontractorReturnDataProviderImpl* m_pImpl;

~SubcontractorReturnDataProvider()
{
	Dispose(false);
}

private void OnDispose()
{
	FreeImpl();
}

private unsafe void FreeImpl()
{
	SubcontractorReturnDataProviderImpl* pImpl = m_pImpl;
	if(pImpl != null)
	{
		// The reference is destroyed before its block is deleted, and the pointer is then cleared,
		// so a repeated Dispose or a later finalizer does nothing.
		NativeMethods.DestroySubcontractorReturnRef((NativeSubcontractorReturnRef*)pImpl);
		NativeMethods.delete(pImpl, 4u);
	}
	m_pImpl = null;
	GC.KeepAlive(this);
}

public virtual string Title
{
get
{
	return "";
}
}
public virtual unsafe string Forename
{
get
{
	string strValue = new string(NativeMethods.GetForename(NativeMethods.GetReturnSubcontractor(NativeMethods.GetSubcontractorReturn((NativeSubcontractorReturnRef*)m_pImpl))));
	GC.KeepAlive(this);
	return strValue;
}
}
public virtual unsafe string Surname
{
get
{
	string strValue = new string(NativeMethods.GetSurname(NativeMethods.GetReturnSubcontractor(NativeMethods.GetSubcontractorReturn((NativeSubcontractorReturnRef*)m_pImpl))));
	GC.KeepAlive(this);
	return strValue;
}
}
public virtual unsafe string UTR
{
get
{
	string strValue = new string(NativeMethods.GetUTR(NativeMethods.GetReturnSubcontractor(NativeMethods.GetSubcontractorReturn((NativeSubcontractorReturnRef*)m_pImpl))));
	GC.KeepAlive(this);
	return strValue;
}
}
public virtual IAddress1 Address
{
get
{
	return null;
}
}
public virtual string Telephone
{
get
{
	return "";
}
}

public unsafe void Initialise(NativeSubcontractorReturnRef* pReturn)
{
	SubcontractorReturnDataProviderImpl* pImpl = (SubcontractorReturnDataProviderImpl*)NativeMethods.@new(4u);
	NativeMethods.AssignSubcontractorReturnRef((NativeSubcontractorReturnRef*)pImpl, *(uint*)pReturn);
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
