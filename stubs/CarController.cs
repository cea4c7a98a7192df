// Stand-in for Unity Sample Assets' CarController: the scripts only turn it on and off.
using UnityEngine;

namespace UnitySampleAssets.Vehicles.Car {

	public class CarController : MonoBehaviour { }
}
