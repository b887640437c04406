using GameSparks.Api.Messages;

/// <summary>
/// What a found match gives to start its real-time session.
/// </summary>
public class RTSessionInfo
{
    public string HostURL;
    public int PortID;
    public string AccessToken;

    public RTSessionInfo(MatchFoundMessage _message)
    {
        HostURL = _message.Host;
        PortID = _message.Port.Value;
        AccessToken = _message.AccessToken;
    }
}
