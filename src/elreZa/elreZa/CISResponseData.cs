/*
 * Plain value holder for one response. Each Set stores its argument unchanged and the matching Get
 * returns it, with no validation. Strings that are never set stay null, and enum fields that are
 * never set keep the enum's zero value. Dispose releases nothing.
 */
using System;
using System.Runtime.InteropServices;

public class CCISResponseData : IDisposable
{
private string m_strWorksRef;
private string m_strUTR;
private string m_strCRN;
private string m_strNINO;
private CISResponseMatchedType1 m_eMatched;
private CISResponseTaxTreatmentType1 m_eTaxTreatment;
private string m_strVerificationNumber;

public CCISResponseData()
{
}

/// <summary>
/// CISResponseAction never calls the WorksRef, CRN or NINO accessors. Only UTR, matched type, tax
/// treatment and verification number reach RecordCISVerification.
/// </summary>
public void SetWorksRef(string strValue)
{
	m_strWorksRef = strValue;
}

public string GetWorksRef()
{
	return m_strWorksRef;
}

public void SetUTR(string strValue)
{
	m_strUTR = strValue;
}

public string GetUTR()
{
	return m_strUTR;
}

public void SetCRN(string strValue)
{
	m_strCRN = strValue;
}

public string GetCRN()
{
	return m_strCRN;
}

public void SetNINO(string strValue)
{
	m_strNINO = strValue;
}

public string GetNINO()
{
	return m_strNINO;
}

public void SetVerificationNumber(string strValue)
{
	m_strVerificationNumber = strValue;
}

public string GetVerificationNumber()
{
	return m_strVerificationNumber;
}

public void SetMatchedType(CISResponseMatchedType1 eValue)
{
	m_eMatched = eValue;
}

public CISResponseMatchedType1 GetMatchedType()
{
	return m_eMatched;
}

public void SetTaxTreatmentType(CISResponseTaxTreatmentType1 eValue)
{
	m_eTaxTreatment = eValue;
}

public CISResponseTaxTreatmentType1 GetTaxTreatmentType()
{
	return m_eTaxTreatment;
}

protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
{
}

public void Dispose()
{
	Dispose(true);
	GC.SuppressFinalize(this);
}
}
