/*
 * Sends SOAP POST requests and plain HTTP GET probes for the HDD logistics services.
 * WsmAgentRequest and HddServiceRequest both go through SoapRequest. SoapRequest checks its
 * arguments, posts the trimmed request as UTF-8, reads the whole reply and passes it through
 * RemoveNamespacesFromResponse before returning it. When a call fails, the public methods log and
 * throw a plain Exception whose message starts with a marker tag such as @WsmNotAvailable@, which
 * Provider.CustomErrorCodeHandler matches by prefix. HddMediaServerRequest only reports whether a
 * GET answers with status 200. No state is kept between calls.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using WELTADOR.Common;
using WELTADOR.Common.Logger;

namespace IXVIVAN.Taurus.HddLogisticsProvider.Implementation
{

  public class HddLogisticsRequest : IHddLogisticsRequest
  {  
    
    private string RemoveNamespacesFromResponse(string response)
    {
      if(response==null)
      {
        // A null response is treated as empty, so the loop ends at once and "" is returned.
        response = "";
      }
      string str=response;
      List<string> prefixList=new List<string>();
      string prefixKey="xmlns:";
      try
      {
        int index=0;
        int prefixStart=0;
        int prefixEqualsPos=0;
        do
        {
          if(index>=str.Length)
          {
            break;
          }
          prefixStart=str.IndexOf(prefixKey, index);
          if(prefixStart<0)
          {
            break;
          }
          // Moves past "xmlns:" so that prefixStart points at the first character of the prefix
          // name.
          prefixStart+=prefixKey.Length;
          if(prefixStart+1>=str.Length)
          {
            break;
          }
          // Searching from prefixStart+1 means a prefix is at least one character long; the text
          // up to '=' is trimmed to give the prefix.
          prefixEqualsPos=str.IndexOf("=", prefixStart+1);
          if(prefixEqualsPos<0)
          {
            break;
          }
          string prefix=str.Substring(prefixStart, prefixEqualsPos-prefixStart).Trim();
          if(!prefixList.Contains(prefix))
          {
            prefixList.Add(prefix);
          }
          // Scanning resumes after the '='; index stays positive, so only the breaks above end the
          // loop.
          index=prefixEqualsPos+1;
        }
        while(index>0);

        // Remove all occurences of unwanted namespaces, e.g. SOAP-ENV
        foreach(string prefix in prefixList)
        {          
          // e.g. 1) <SOAP-ENV:... -> <...
          //      2) </SOAP-ENV:... -> </...
          //      3) SOAP-ENV:... -> ...
          str=str.Replace("<"+prefix+":", "<");
          str=str.Replace("</"+prefix+":", "</");
          // Only prefixes preceded by a space are removed here, which covers prefixed attributes;
          // a prefix after any other character, such as a quote or '>', is left in place.
          str=str.Replace(" "+prefix+":", " ");
        }
        // Remove namespace definitions, e.g. xmlns:SOAP-ENV="http://..."
        prefixKey="xmlns(:[^=]+)?([ ]*=[ ]*\"http://[^\"]+\")";
        str=Regex.Replace(str, prefixKey, "");
      }
      catch(Exception)
      {
        // If any step throws, the input is returned unchanged, or "" when it was null.
        str=response;
      }
      return str;
    }
    
    
    /// <summary>
    /// Returns true only when the GET completes with status OK (200); any other status, or any
    /// exception such as one from an empty or malformed URL, gives false.
    /// </summary>
    private bool CheckHttpGetRequestStatus(string url)
    {
      if(url==null)
      {
        url ="";
      }
      url=url.Trim();
      bool result=false;
      HttpWebResponse httpResponse=null;
      try
      {
        HttpWebRequest  httpRequest=(HttpWebRequest) HttpWebRequest.Create(url);
        httpRequest.Method="GET";
        httpResponse=(HttpWebResponse)httpRequest.GetResponse();
        if(httpResponse.StatusCode==HttpStatusCode.OK)
        {
          result=true;
        }
      }
      catch(WebException wex)
      {
        // Request not successful, e.g. error status from the server
        if(wex.Response!=null) wex.Response.Close();
      }
      catch(Exception)
      {
        // Request not successful, e.g. website not available
      }
      finally
      {
        // Closing the response releases its connection on every path.
        if(httpResponse!=null) httpResponse.Close();
      }
      return result;
    }
    
    
    /// <summary>
    /// The method argument is only checked for being non-empty and is not sent; the SOAPAction
    /// header is added only when soapAction is non-empty.
    /// </summary>
    private string SoapRequest(string url, string method, string xmlRequest, string soapAction)
    {
      string result=null;
      string responseText=null;
      if(url==null) {url="";}
      url=url.Trim();
      if(xmlRequest==null) {xmlRequest="";}
      xmlRequest=xmlRequest.Trim();
      if(method==null) {method="";}
      method=method.Trim();
      if(url.Length<1 || method.Length<1 || xmlRequest.Length<1)
      {
        // This message carries no marker tag, so CustomErrorCodeHandler maps it to
        // ErrorCode.Invalid.
        result="Parameter ungültig";
        LocalLogger.Log(WELTADOR.Common.Logger.LogLevel.Critical, result, url, method, xmlRequest);
        throw new Exception(result);
      }
      if(soapAction==null) {soapAction="";}
      soapAction=soapAction.Trim();
      Stream requestStream=null;
      StreamReader responseStreamReader=null;
      WebResponse httpWebResponse=null;
      try
      {
        HttpWebRequest httpWebRequest=(HttpWebRequest)WebRequest.Create(url);
        if(soapAction.Length>0)
        {
          httpWebRequest.Headers.Add("SOAPAction", soapAction);
        }
        httpWebRequest.ContentType="text/xml;charset=\"utf-8\"";
        httpWebRequest.Accept="text/xml";
        httpWebRequest.Method="POST";
        byte[] reqbytes=Encoding.UTF8.GetBytes(xmlRequest);
        httpWebRequest.ContentLength=reqbytes.Length;
        requestStream=httpWebRequest.GetRequestStream();
        requestStream.Write(reqbytes, 0, reqbytes.Length);
        requestStream.Close();
        // Setting the variable to null stops finally from closing the request stream a second
        // time, because the variable is reused for the response stream.
        requestStream=null;
        httpWebResponse=httpWebRequest.GetResponse();
        requestStream=httpWebResponse.GetResponseStream();
        // With no encoding given, StreamReader reads UTF-8 unless a byte-order mark says
        // otherwise.
        responseStreamReader=new StreamReader(requestStream); 
        responseText=responseStreamReader.ReadToEnd();
      }
      catch(WebException wex)
      {
        // Closes the error response and rethrows, so the caller can tag the failure as "not
        // available".
        if(wex.Response!=null) wex.Response.Close();
        throw;
      }
      finally
      {
        if(requestStream!=null) requestStream.Close();
        if(responseStreamReader!=null) responseStreamReader.Close();
        if(httpWebResponse!=null) httpWebResponse.Close();
      }
      // Namespaces are stripped only after a successful read.
      responseText=RemoveNamespacesFromResponse(responseText);
      return responseText;
    }
    
    
    /// <summary>
    /// Returns the stripped SOAP reply, sent with no SOAPAction header; on any failure it always
    /// throws.
    /// </summary>
    public string WsmAgentRequest(string url, string method, string request)
    {
      string result="";
      try
      {
        return SoapRequest(url, method, request, null);
      }
      catch(WebException wex)
      {
        LocalLogger.Catch(wex, url, method, request);
        result=result+"@WsmNotAvailable@\n"+wex.Message;
      }
      catch(SoapException sex)
      {
        LocalLogger.Catch(sex, url, method, request);
        result=result+"@WsmRequestError@\n"+sex.Message;
      }
      catch(Exception ex)
      {
        LocalLogger.Catch(ex, url, method, request);
        result+=ex.Message;
      }
      
      // Only the tagged message survives; the original exception type and stack are not passed on
      // to the caller.
      LocalLogger.Log(WELTADOR.Common.Logger.LogLevel.Critical, result, url, method, request);
      throw new Exception(result);
    }
    
    
    public string HddServiceRequest(string url, string method, string request)
    {
      string result="";
      try
      {
        // The SOAPAction is a fixed service namespace with the method name appended, so method
        // chooses the remote operation.
        string soapAction="http://www.vehiclemaker.example/hddLookup/HDDService/"+method;
        return SoapRequest(url, method, request, soapAction);
      }
      catch(WebException wex)
      {
        LocalLogger.Catch(wex, url, method, request);
        result=result+"@HddServiceNotAvailable@\n"+wex.Message;
      }
      catch(SoapException sex)
      {
        LocalLogger.Catch(sex, url, method, request);
        result=result+"@HddServiceRequestError@\n"+sex.Message;
      }
      catch(Exception ex)
      {
        LocalLogger.Catch(ex, url, method, request);
        result+=ex.Message;
      }
      
      LocalLogger.Log(WELTADOR.Common.Logger.LogLevel.Critical, result, url, method, request);
      throw new Exception(result);
    }
    
    
    public bool HddMediaServerRequest(string url)
    {
      return CheckHttpGetRequestStatus(url);
    }
  }

}
