namespace BelvoVik.Tac.ClientServices.Host.Install
{
    /// <summary>
    /// The service's reply to a health check, as read from its JSON.
    /// </summary>
    public class HeartbeatDto
    {
        public string ProductName { get; set; }
        public string CoreVersion { get; set; }
        public string Status { get; set; }
        public string ContractVersion { get; set; }
        public string HostCoreVersion { get; set; }
        public string HostVersion { get; set; }
    }
}
