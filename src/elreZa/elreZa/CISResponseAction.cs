/*
 * Collects verification response records and then records each against the submission context.
 * Each MoveNext appends a blank CCISResponseData and always returns true. The setters fill in the
 * most recently appended record. Once Initialise has supplied the context, Execute sends every
 * collected record to NativeMethods.RecordCISVerification in the order the records were added.
 */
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
public virtual string UTR
{
set
{
	// This writes into the last appended record, so MoveNext must run first. On an empty list the
	// index is -1, and the List indexer throws ArgumentOutOfRangeException.
	m_ResponseData[m_ResponseData.Count - 1].SetUTR(value);
}
}
public virtual CISResponseMatchedType1 Matched
{
set
{
	m_ResponseData[m_ResponseData.Count - 1].SetMatchedType(value);
}
}
public virtual CISResponseTaxTreatmentType1 TaxTreatment
{
set
{
	m_ResponseData[m_ResponseData.Count - 1].SetTaxTreatmentType(value);
}
}
public virtual string VerificationNumber
{
set
{
	m_ResponseData[m_ResponseData.Count - 1].SetVerificationNumber(value);
}
}
public virtual unsafe void Execute()
{
	foreach(CCISResponseData pData in m_ResponseData)
	{
		NativeMethods.RecordCISVerification(m_pContext, pData.GetUTR(), pData.GetMatchedType(), pData.GetTaxTreatmentType(), pData.GetVerificationNumber());
	}
	GC.KeepAlive(this);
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
