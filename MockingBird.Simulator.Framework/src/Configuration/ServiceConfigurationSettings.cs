namespace MockingBird.Simulator.Framework.Configuration
{
    /// <summary>
    /// What the Studio UI collects to create one simulated service.
    /// </summary>
    public class ServiceConfigurationSettings
    {
        public string SimulatorRoot { get; set; }
        public string EndpointName { get; set; }
        public string ConfigFileName { get; set; }
        public string HandlerMapFileName { get; set; }
        public bool CreateServiceFolders { get; set; }
    }
}
