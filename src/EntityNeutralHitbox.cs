/*
 * Holds four direction flags and a parent Entity reference, and adds no methods.
 */
using UnityEngine;

public class EntityNeutralHitbox : HitboxHandler {
	public bool East;
	public bool West;
	public bool South;
	public bool North;
	public Entity parentEntity;

}
