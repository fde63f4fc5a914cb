using System;
using System.Runtime.InteropServices;

public partial class SubcontractorDataProvider : ISubcontractorDataProvider1, IIterator1, IAddress1, IDisposable
{
private unsafe CSubmissionContext* m_pContext;
private PartnershipDataProvider m_pPartnership;
private unsafe SubcontractorDataProviderImpl* m_pImpl;

~SubcontractorDataProvider()
{
	Dispose(false);
}

private void OnDispose()
{
	FreeImpl();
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
	return this;
}
}
public virtual string Telephone
{
get
{
	return "";
}
}
public virtual unsafe bool MoveNext()
{
	SubcontractorDataProviderImpl* pImpl = m_pImpl;
	uint current = *(uint*)((byte*)pImpl + 12);
	if(current != *(uint*)((byte*)pImpl + 4))
	{
		NativeMethods.AssignSubcontractorRef((NativeSubcontractorRef*)((byte*)pImpl + 16), current);
		*(int*)((byte*)m_pImpl + 12) += 4;
		GC.KeepAlive(this);
		return true;
	}
	NativeMethods.AssignSubcontractorRef((NativeSubcontractorRef*)((byte*)pImpl + 16), 0);
	GC.KeepAlive(this);
	return false;
}

public virtual string Line1
{
get
{
	return "";
}
}
public virtual string Line2
{
get
{
	return "";
}
}
public virtual string Line3
{
get
{
	return "";
}
}
public virtual string Line4
{
get
{
	return "";
}
}
public virtual string Line5
{
get
{
	return "";
}
}
public virtual string Country
{
get
{
	return "";
}
}
public virtual string Postcode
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
