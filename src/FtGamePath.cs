/*
 * Copies an authored LineRenderer's points into Points and takes the first, second-to-last and
 * last as StartPoint, MoveEndPoint and DestinationPoint.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.DreamTower
{
	public class FtGamePath : FtObject
	{
		public LineRenderer Path;
		public List<Vector3> Points = new List<Vector3>();
		public Vector3 StartPoint;
		public Vector3 MoveEndPoint;
		public Vector3 DestinationPoint;

		public override void Awake()
		{
			base.Awake();
		}

		public void InitPath()
		{
			Points.Clear();
			Path = gameObject.GetComponentInChildren<LineRenderer>(true);
			// Zero width hides the drawn line while its positions stay readable.
			Path.widthMultiplier = 0;
			Path.useWorldSpace = true;
			for (int i = 0; i < Path.positionCount; ++i)
			{
				Points.Add(Path.GetPosition(i));
				if (0 == i)
				{
					StartPoint = Path.GetPosition(i);
				}
				// With 5 points, MoveEndPoint is index 3 and DestinationPoint is index 4. With a
				// single point, the else branch still sets DestinationPoint to it and MoveEndPoint
				// is left unchanged.
				if (Path.positionCount - 2 == i)
				{
					MoveEndPoint = Path.GetPosition(i);
				}
				else if (Path.positionCount - 1 == i)
				{
					DestinationPoint = Path.GetPosition(i);
				}
			}
		}
	}
}
