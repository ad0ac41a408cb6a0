/*
 * Keeps the url, cache, async and timeout settings of three request kinds in public fields whose
 * initializers are the defaults. LoadConfigFile overwrites them from the XML file whose path the
 * constructor fixes. ReadRequest applies one element to one group of four fields through ref
 * parameters. Until LoadConfigFile succeeds, callers see only the defaults.
 */
using System;
using System.IO;
using System.Xml;

using WELTADOR.Common;
using WELTADOR.Common.Logger;

namespace IXVIVAN.Taurus.HddLogisticsProvider.Implementation
{
  /// <summary>
  /// Settings of the three IHddLogisticsRequest methods, read by LoadConfigFile from
  /// cfg\HddLogisticsProviderConfig.xml in the application folder: one element per method, named
  /// after it, with the attributes url, cache, async and timeout (seconds). A missing file, element
  /// or attribute keeps the default.
  /// </summary>
  public class Configuration
  {
    private const string CFG_FILE = @"cfg\HddLogisticsProviderConfig.xml";

    private string cfgFile;

    #region Public Instance Fields

    public string HddServiceRequestUrl = "";
    public bool   HddServiceRequestCache = true;
    public bool   HddServiceRequestAsync = false;
    public int    HddServiceRequestTimeout = 30;       // seconds

    public string WsmAgentRequestUrl = "";
    public bool   WsmAgentRequestCache = true;
    public bool   WsmAgentRequestAsync = false;
    public int    WsmAgentRequestTimeout = 30;

    public string HddMediaServerRequestUrl = "";
    public bool   HddMediaServerRequestCache = true;
    public bool   HddMediaServerRequestAsync = false;
    public int    HddMediaServerRequestTimeout = 30;

    #endregion

    public Configuration()
    {
      cfgFile = Path.Combine(Pathfinder.MirroredApplicationPath, CFG_FILE);
    }

    #region Public Instance Methods

    public ErrorCode LoadConfigFile()
    {
      LocalLogger.Enter(cfgFile);
      // Stays Invalid unless all three ReadRequest calls finish; on an exception, groups read
      // before it keep their new values.
      ErrorCode err=ErrorCode.Invalid;
      try
      {
        XmlDocument doc=new XmlDocument();
        // Without a resolver, DTDs and external entities named in the file are not fetched.
        doc.XmlResolver=null;
        doc.Load(cfgFile);
        XmlElement root=doc.DocumentElement;

        ReadRequest(root["HddServiceRequest"], ref HddServiceRequestUrl, ref HddServiceRequestCache, ref HddServiceRequestAsync, ref HddServiceRequestTimeout);
        ReadRequest(root["WsmAgentRequest"], ref WsmAgentRequestUrl, ref WsmAgentRequestCache, ref WsmAgentRequestAsync, ref WsmAgentRequestTimeout);
        ReadRequest(root["HddMediaServerRequest"], ref HddMediaServerRequestUrl, ref HddMediaServerRequestCache, ref HddMediaServerRequestAsync, ref HddMediaServerRequestTimeout);
        err=ErrorCode.OK;
      }
      catch(Exception ex)
      {
        LocalLogger.Catch(ex, cfgFile);
        LocalLogger.Log(LogLevel.Error, "Fehler beim Lesen der Konfigurationsdatei '"+cfgFile+"'", cfgFile);
      }
      LocalLogger.Leave(err, cfgFile);
      return err;
    }

    #endregion

    /// <summary>
    /// A null element, which root[...] returns when no child has that name, leaves all four values
    /// unchanged.
    /// </summary>
    private static void ReadRequest(XmlElement node, ref string url, ref bool cache, ref bool async, ref int timeout)
    {
      if(node==null)
      {
        return;
      }
      int temp;
      bool flag;
      // GetAttribute returns "" for a missing attribute, so url needs HasAttribute; a present but
      // empty url sets "".
      if(node.HasAttribute("url")) url=node.GetAttribute("url").Trim();
      // A missing attribute gives "", which TryParse rejects, keeping the old value; only "true"
      // or "false" in any case is accepted, not "1".
      if(bool.TryParse(node.GetAttribute("cache").Trim(), out flag)) cache=flag;
      if(bool.TryParse(node.GetAttribute("async").Trim(), out flag)) async=flag;
      // Any integer is taken, e.g. "0" or "-5" as written.
      if(int.TryParse(node.GetAttribute("timeout").Trim(), out temp)) timeout=temp;
    }
  }
}
