/*
 * Declares an empty component with no fields or methods.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
	public class FtTowerPoint : MonoBehaviour
	{
	}
}
