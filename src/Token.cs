/*
 * Passes a token to a static setToken method on a native Android class; exceptions are reported
 * and logged, not thrown.
 */
using System;
using UnityEngine;

public class Token
{
	public static void setToken(string token)
	{
		try
		{
			// Keeps only the text after the first '=': "key=abc" becomes "abc", and text with no
			// '=' passes unchanged. A null token throws here and is logged.
			int index = token.IndexOf('=');
			if(index >= 0)
				token = token.Substring(index + 1);
			
			AndroidJavaClass jc = new AndroidJavaClass("jp.brarovik.libs.Token");
			jc.CallStatic ("setToken", token);
		}
		catch(Exception ex)
		{
		    ex.DetectUnsupportedException();
			Debug.LogError(ex);
		}
	}

	public Token()
	{
	}

}
