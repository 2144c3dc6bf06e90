/*
 * Reconnects the game server to an endpoint given as "host:port" in the event data. It drops any
 * live connection first.
 */
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.cheat {

  public class ChangeServerCommand : EventCommand {

    [Inject]
    public IGameServer GameServer { get; set; }

    public override void Execute() {
      Args args = (Args) evt.data;
      // Endpoint must contain a colon: "host:9933" gives host "host" and port 9933. Without a
      // colon the [1] index throws, and a non-numeric port makes int.Parse throw, both before any
      // disconnect.
      string host = args.Endpoint.Split(':')[0];
      int port = int.Parse(args.Endpoint.Split(':')[1]);

      if (GameServer.IsConnected) {
        GameServer.Disconnect();
      }

      GameServer.Connect(host, port);
    }

    public struct Args {
      public string Endpoint { get; set; }
    }
  }
}
