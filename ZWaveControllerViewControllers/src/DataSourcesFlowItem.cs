using Utils;

namespace ZWaveController.ViewControllers.ViewDataFlow
{
    /// <summary>
    /// What the view shows of a data source; the view matches items by SourceName.
    /// </summary>
    public class DataSourcesFlowItem
    {
        public DataSourcesFlowItem(IDataSource dataSource)
        {
            SourceName = dataSource.SourceName;
        }

        public string SourceName { get; private set; }
    }
}
