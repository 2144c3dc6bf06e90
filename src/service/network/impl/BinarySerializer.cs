/*
 * Sends a command as a SmartFox class object under the inherited DataField key and reads it back
 * from the same key, using SmartFox's own class serialization.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using Newtonsoft.Json;
using Sfs2X.Entities.Data;
using strange.extensions.context.api;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.service.network.impl
{
	public class BinarySerializer : SmartFoxSerializer
	{
		public override ISFSObject Serialize(BaseCommand data)
		{
			var dataObject = new Sfs2X.Entities.Data.SFSObject();
			dataObject.PutClass(DataField, data);
			return dataObject;
		}

		public override BaseCommand Deserialize(ISFSObject data)
		{
			// The cast throws if the stored object is not a BaseCommand.
			var response = (BaseCommand)data.GetClass(DataField);
			return response;
		}
	}
}
