/*
 * Abstract base for converting commands to and from SmartFox objects. It fixes the "data" key
 * under which subclasses store the command and leaves both directions to them.
 */
using Newtonsoft.Json;
using Sfs2X.Entities.Data;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.network.impl
{
	public abstract class SmartFoxSerializer : ISfsSerializer<BaseCommand>
	{
		protected const string DataField = "data";

		#region ISfsSerializer<BaseCommand> implementation

		public abstract ISFSObject Serialize(BaseCommand data);

		public abstract BaseCommand Deserialize(ISFSObject data);
		#endregion
	}
}
