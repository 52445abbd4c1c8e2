using UnityEngine;

/// <summary>
/// Derived collection of <c>AccelerationMove</c> and conatiner to serialize a collection.
/// </summary>
[System.Serializable]
public class AccelerationMoves : AMoves<AccelerationMove>
{

}
