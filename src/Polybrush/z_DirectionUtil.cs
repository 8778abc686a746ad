/*
 * Maps Up, Right and Forward to their unit axis vectors; any other direction value returns
 * Vector3.zero.
 */
namespace Polybrush
{
	public static class z_DirectionUtil
	{
		public static UnityEngine.Vector3 ToVector3(this z_Direction dir)
		{
			switch(dir)
			{
				case z_Direction.Up:
					return UnityEngine.Vector3.up;

				case z_Direction.Right:
					return UnityEngine.Vector3.right;

				case z_Direction.Forward:
					return UnityEngine.Vector3.forward;
			}

			return UnityEngine.Vector3.zero;
		}
	}
}
