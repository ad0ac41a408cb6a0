using System;
using System.Collections.Generic;
using System.Xml;

using WELTADOR.Common;
using WELTADOR.Common.Logger;
using WELTADOR.Taurus.DataProcurement.Support;
using WELTADOR.Taurus.DataProcurementCache.Interface;
using WELTADOR.Taurus.DataProcurementProvider.Interface;
using WELTADOR.Taurus.DataSourceService.Interface;

namespace IXVIVAN.Taurus.HddLogisticsProvider.Implementation
{
  /// <summary>
  /// The HDD data source that the provider hands out. Every request goes through the
  /// DataProcurement cache to the IHddLogisticsRequest methods, at the addresses of the
  /// configuration file, so their failures arrive as the codes of Provider.CustomErrorCodeHandler.
  /// LoadBackend asks the WSM agent for the HDDs of a category, which GetDataSources and
  /// GetProperties then serve; Query sends a request to the HDD lookup service, and Verify asks the
  /// media server for a file.
  /// </summary>
  public class HddLogistics : AbstractBaseRemoteDataAccess<IDataSourceService>, IDataSourceService
  {
    private const string INTERFACE = "IHddLogisticsRequest";
    private const string NO_BACKEND = "NO_BACKEND";

    private Configuration conf;
    private string category;

    /// <summary>
    /// The HDDs of the loaded category by id, each with the attributes the WSM agent gave for it.
    /// Replaced as a whole by LoadBackend and only read otherwise.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> hdds = new Dictionary<string, Dictionary<string, string>>();

    public HddLogistics(IDataProcurementProvider prov, IDataProcurementCache cache)
      : base(prov, cache)
    {
      conf=new Configuration();
      conf.LoadConfigFile();
    }

    #region IDataSourceService-Member

    public string Category
    {
      get
      {
        return category ?? NO_BACKEND;
      }
    }

    /// <summary>
    /// Asks the WSM agent for the HDDs of the category (&lt;GetHddList category="..."/&gt;, answered
    /// by &lt;hdd id="..." .../&gt; elements). No HDD gives DataSourceNotFound; the category is kept
    /// only on success.
    /// </summary>
    public ErrorCode LoadBackend(string category)
    {
      LocalLogger.Enter(category);
      ErrorCode err=ErrorCode.Invalid;
      this.category=null;
      hdds=new Dictionary<string, Dictionary<string, string>>();
      try
      {
        XmlDocument request=new XmlDocument();
        XmlElement getHddList=request.CreateElement("GetHddList");
        getHddList.SetAttribute("category", category);
        request.AppendChild(getHddList);
        string answer;
        err=dpCacheInstance.Execute(out answer, INTERFACE, "WsmAgentRequest", conf.WsmAgentRequestUrl, "GetHddList", request.OuterXml);
        if(err==ErrorCode.OK)
        {
          Dictionary<string, Dictionary<string, string>> found=new Dictionary<string, Dictionary<string, string>>();
          XmlDocument doc=new XmlDocument();
          doc.XmlResolver=null;
          doc.LoadXml(answer);
          foreach(XmlElement hdd in doc.GetElementsByTagName("hdd"))
          {
            Dictionary<string, string> properties=new Dictionary<string, string>();
            foreach(XmlAttribute attribute in hdd.Attributes)
            {
              properties[attribute.Name]=attribute.Value;
            }
            found[hdd.GetAttribute("id")]=properties;
          }
          if(found.Count==0)
          {
            err=DataSourceServiceErrorCode.DataSourceNotFound;
          }
          else
          {
            hdds=found;
            this.category=category;
          }
        }
      }
      catch(Exception ex)
      {
        LocalLogger.Catch(ex, category);
        LocalLogger.Log(LogLevel.Error, "Fehler durch Ausnahme", category);
        err=ErrorCode.Invalid;
      }
      LocalLogger.Leave(err, category);
      return err;
    }

    /// <summary>
    /// The ids of the loaded HDDs that carry every given attribute with the given value; no
    /// attribute gives all of them.
    /// </summary>
    public ErrorCode GetDataSources(Dictionary<string, string> attributes, out List<string> ids)
    {
      LocalLogger.Enter(attributes);
      ErrorCode err=ErrorCode.Invalid;
      ids=new List<string>();
      try
      {
        foreach(KeyValuePair<string, Dictionary<string, string>> hdd in hdds)
        {
          bool matches=true;
          foreach(KeyValuePair<string, string> attribute in attributes)
          {
            string value;
            matches&=hdd.Value.TryGetValue(attribute.Key, out value) && value==attribute.Value;
          }
          if(matches)
          {
            ids.Add(hdd.Key);
          }
        }
        err=ErrorCode.OK;
      }
      catch(Exception ex)
      {
        LocalLogger.Catch(ex, attributes);
        LocalLogger.Log(LogLevel.Error, "Fehler durch Ausnahme", attributes);
      }
      LocalLogger.Leave(err, attributes);
      return err;
    }

    /// <summary>
    /// The attributes of a loaded HDD; an unknown id gives DataSourceNotFound and no property.
    /// </summary>
    public ErrorCode GetProperties(string id, out Dictionary<string, string> properties)
    {
      LocalLogger.Enter(id);
      ErrorCode err=DataSourceServiceErrorCode.DataSourceNotFound;
      Dictionary<string, string> found;
      properties=new Dictionary<string, string>();
      if(id!=null && hdds.TryGetValue(id, out found))
      {
        properties=new Dictionary<string, string>(found);
        err=ErrorCode.OK;
      }
      LocalLogger.Leave(err, id);
      return err;
    }

    /// <summary>
    /// Sends filter["request"] with the method filter["method"] to the HDD lookup service for a
    /// loaded HDD and returns its answer without namespace prefixes.
    /// </summary>
    public ErrorCode Query(string id, Dictionary<string, string> filter, out string response)
    {
      LocalLogger.Enter(id, filter);
      ErrorCode err=ErrorCode.Invalid;
      response=null;
      try
      {
        string method, request;
        if(id==null || !hdds.ContainsKey(id))
        {
          err=DataSourceServiceErrorCode.DataSourceNotFound;
        }
        else
        if(!filter.TryGetValue("method", out method) || !filter.TryGetValue("request", out request))
        {
          err=DataSourceServiceErrorCode.InvalidFilterKey;
        }
        else
        {
          err=dpCacheInstance.Execute(out response, INTERFACE, "HddServiceRequest", conf.HddServiceRequestUrl, method, request);
        }
      }
      catch(Exception ex)
      {
        LocalLogger.Catch(ex, id, filter);
        LocalLogger.Log(LogLevel.Error, "Fehler durch Ausnahme", id, filter);
        err=ErrorCode.Invalid;
      }
      LocalLogger.Leave(err, id, filter);
      return err;
    }

    /// <summary>
    /// result is true when the media server holds attributes["file"]; without that attribute the
    /// code is NoAttributeFound.
    /// </summary>
    public ErrorCode Verify(Dictionary<string, string> attributes, out bool result)
    {
      LocalLogger.Enter(attributes);
      ErrorCode err=ErrorCode.Invalid;
      result=false;
      try
      {
        string file;
        if(!attributes.TryGetValue("file", out file))
        {
          err=DataSourceServiceErrorCode.NoAttributeFound;
        }
        else
        {
          err=dpCacheInstance.Execute(out result, INTERFACE, "HddMediaServerRequest", conf.HddMediaServerRequestUrl+Uri.EscapeDataString(file));
        }
      }
      catch(Exception ex)
      {
        LocalLogger.Catch(ex, attributes);
        LocalLogger.Log(LogLevel.Error, "Fehler durch Ausnahme", attributes);
        err=ErrorCode.Invalid;
      }
      LocalLogger.Leave(err, attributes);
      return err;
    }

    #endregion
  }
}
