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
