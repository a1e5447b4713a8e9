/*
 * Fetches the current time from the Date header of an HTTP response and keeps it in static state
 * for seasonal-event checks. SetTime must run first, because until it succeeds dateTime holds
 * default(DateTime) or the year-1000 failure value. SeasonalTimelineNumber picks the active event,
 * and SeasonalTimeRemaining measures the time left to that event's end.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using UnityEngine;
using System.Security.Cryptography.X509Certificates;

public class IdleTime
{
	private static bool timeSet = false;
	private static DateTime dateTime;
	
	public IdleTime()
	{
	}
	
	static bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
	{
    // Rejects a certificate outright on a name mismatch or when none is available. For other
    // errors, each chain status except an unknown revocation status triggers a rebuild with online
    // revocation checks across the whole chain, and any failed rebuild rejects the certificate.
    bool isOk = true;
    if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != SslPolicyErrors.None) {
        return false;
    }
    // If there are errors in the certificate chain,
    // look at each error to determine the cause.
    if (sslPolicyErrors != SslPolicyErrors.None) {
        for (int i=0; i<chain.ChainStatus.Length; i++) {
            if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown) {
                chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan (0, 1, 0);
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                bool chainIsValid = chain.Build ((X509Certificate2)certificate);
                if (!chainIsValid) {
                    isOk = false;
                }
            }
        }
    }
    return isOk;
	}

	private static DateTime GetNistTime()
	{
		try
		{
			// The URL comes from the TIME_SERVER_URL environment variable when it is set, and the
			// request times out after 3333 ms.
			var myHttpWebRequest = (HttpWebRequest)WebRequest.Create(Environment.GetEnvironmentVariable("TIME_SERVER_URL") ?? "http://www.microsoft.com");
			myHttpWebRequest.Timeout = 3333;
			// ServicePointManager is process-wide, so this callback applies to other HTTPS
			// requests in the process too.
			ServicePointManager.ServerCertificateValidationCallback = MyRemoteCertificateValidationCallback;
			WebResponse response = myHttpWebRequest.GetResponse ();
			var responseDate = response.Headers["date"];
			response.Close();
			// Parses the RFC 1123 Date header as UTC. With AssumeUniversal and no
			// AdjustToUniversal, the result is converted to local time. A missing or malformed
			// header throws, since only WebException is caught.
			return DateTime.ParseExact(responseDate, "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
		                         System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, 
		                           System.Globalization.DateTimeStyles.AssumeUniversal);
		}
		catch (WebException ex)
		{
			if (ex.Status == WebExceptionStatus.Timeout)
			{
				TextScript.ShowTempLabel("Unable to update dimensional system time!", 2f);
			}
			Debug.Log(ex.ToString ());
			// Year 1000 marks a failure, and SetTime rejects any year not after 2000.
			return new DateTime(1000, 1, 1);
		}
	}
	
	public static bool IsChristmas()
	{
		return dateTime.Month == 12 && dateTime.Day == 25;
	}
	public static bool IsHalloween()
	{
		return dateTime.Month == 10 && dateTime.Day == 31;
	}
	
	
	public static bool SetTime()
	{
		for (int i = 0; i < 5; i++)
		{
			dateTime = GetNistTime();
			if (dateTime.Year > 2000)
			{
				timeSet = true;
				Debug.Log ("Got DateTime: " + dateTime.ToString());
				return true;
			}
		}
		timeSet = false;
		Debug.Log ("Unable to retrieve DateTime!");
		return false;
	}
	
	public static DateTime GetTime()
	{
		return dateTime;
	}
	
	public static bool TimeSet()
	{
		return timeSet;
	}
	
	public static TimeSpan SeasonalTimeRemaining(int timeline)
	{
		switch(timeline)
		{
		// Each end date matches the end of the window in SeasonalTimelineNumber. Unknown codes
		// return zero.
		case 1000: // Halloween
			return new DateTime(dateTime.Year, 11, 2) - dateTime;
		case 1001: // Christmas
			return new DateTime(dateTime.Year + 1, 1, 1) - dateTime;
		case 1002: // Births
			return new DateTime(dateTime.Year, 5, 16) - dateTime;
		}
		
		return TimeSpan.FromSeconds(0);
	}
	
	public static int SeasonalTimelineNumber()
	{
		// Catches both the unset default and the failure value.
		if (dateTime.Year < 2000)
		{
			return -1;
		}
		// Returns 1000 from October 8 to November 1, 1001 from November 27 through December, and
		// 1002 from April 1 to May 15.
		if ((dateTime.Month == 10 && dateTime.Day > 7) || (dateTime.Month == 11 && dateTime.Day < 2))
		{
			return 1000;
		}
		if (dateTime.Month== 12 || (dateTime.Month == 11 && dateTime.Day > 26))
		{
			return 1001;
		}
		if (dateTime.Month== 4 || (dateTime.Month == 5 && dateTime.Day < 16))
		{
			return 1002;
		}
		return -1;
	}
}
