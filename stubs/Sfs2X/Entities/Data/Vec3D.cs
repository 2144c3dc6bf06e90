// Replacement for the SmartFox 2X client: a 3D position (used for area-of-interest entry points).
namespace Sfs2X.Entities.Data
{
	public class Vec3D
	{
		public Vec3D(float px, float py, float pz)
		{
			FloatX = px;
			FloatY = py;
			FloatZ = pz;
		}

		public float FloatX { get; private set; }
		public float FloatY { get; private set; }
		public float FloatZ { get; private set; }
	}
}
