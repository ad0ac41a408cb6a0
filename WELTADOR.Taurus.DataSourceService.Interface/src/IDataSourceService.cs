/*
 * Contract for a data source service that loads a backend for a category and lists, verifies,
 * describes and queries data sources; each call returns an ErrorCode and passes results back
 * through out parameters.
 */
using System.Collections.Generic;
using WELTADOR.Common;

namespace WELTADOR.Taurus.DataSourceService.Interface
{
	public interface IDataSourceService
	{
		string Category { get; }
		
		ErrorCode LoadBackend(string category);

		ErrorCode GetDataSources(Dictionary<string, string> attributes, out List<string> ids);
		ErrorCode Verify(Dictionary<string, string> attributes, out bool result);
		ErrorCode GetProperties(string id, out Dictionary<string, string> properties);
		ErrorCode Query(string id, Dictionary<string, string> filter, out string response);
	}
}
