/*
 * Exposes InputSent, preset to an empty delegate, so invoking it needs no null check.
 */
using System;
using Game;
using UnityEngine;

public class MobileInputListener : MonoBehaviour
{
	public Action InputSent = delegate {};
	
}
