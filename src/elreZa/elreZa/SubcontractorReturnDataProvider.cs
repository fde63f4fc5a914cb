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
