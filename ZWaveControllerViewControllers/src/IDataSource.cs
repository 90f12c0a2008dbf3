namespace Utils
{
    /// <summary>
    /// A source the controller can talk to, known by its name.
    /// </summary>
    public interface IDataSource
    {
        string SourceName { get; }
    }

    /// <summary>
    /// A serial port as a data source; its name is the port's name.
    /// </summary>
    public class SerialPortDataSource : IDataSource
    {
        public SerialPortDataSource(string portName)
        {
            SourceName = portName;
        }

        public string SourceName { get; private set; }
    }
}
