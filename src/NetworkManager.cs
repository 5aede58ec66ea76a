/*
 * At start, copies the address, port and buffer size already held by TreenetService into a
 * ClientConfig and passes it back to Setup; SendToServer hands each command to that service.
 */
using UnityEngine;
using Cynelor.Treenet;

public class NetworkManager : UnitySingleton<NetworkManager>
{
    private INetCmd _largeCmd;

    void Start()
    {
        ClientConfig config = new ClientConfig
        {
            Address = TreenetService.Instance.Address,
            Port = TreenetService.Instance.Port,
            BufferSize = TreenetService.Instance.BufferSize
        };

        TreenetService.Instance.Setup(config);

        _largeCmd = new LargeCmd(100);
    }

    void Update()
    {
    }

    public void SendToServer(INetCmd netCmd)
    {
        TreenetService.Instance.Send(netCmd);
    }
}
