using System;
using System.Collections.Generic;

public class CISResponseAction : ICISResponseAction1, IIterator1
{
private unsafe CSubmissionContext* m_pContext;
private List<CCISResponseData> m_ResponseData;
private ValueType m_enumerator;
public CISResponseAction()
{
	m_ResponseData = new List<CCISResponseData>();
}
public virtual IIterator1 Iterator
{
get
{
	return this;
}
}
public virtual bool MoveNext()
{
	m_ResponseData.Add(new CCISResponseData());
	return true;
}

public unsafe void Initialise(/*native*/ CSubmissionContext* pContext)
{
	m_pContext = pContext;
	GC.KeepAlive(this);
}
}
