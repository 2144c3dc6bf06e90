// Replacement for the SmartFox 2X client: a 3D position (used for area-of-interest entry points).
namespace Sfs2X.Entities.Data
{
	public class Vec3D
	{
	}
}
