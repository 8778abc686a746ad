/*
 * Turns mirror flags into a sign vector with -1 on each flagged axis and 1 elsewhere, e.g. X and Z
 * give (-1, 1, -1).
 */
namespace Polybrush
{
	public static class z_BrushMirrorUtility
	{
		public static UnityEngine.Vector3 ToVector3(this z_BrushMirror mirror)
		{
			UnityEngine.Vector3 direction = UnityEngine.Vector3.one;

			if( (mirror & z_BrushMirror.X) > 0) direction.x = -1;
			if( (mirror & z_BrushMirror.Y) > 0) direction.y = -1;
			if( (mirror & z_BrushMirror.Z) > 0) direction.z = -1;

			return direction;
		}
	}
}
