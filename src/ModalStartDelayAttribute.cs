/*
 * Marker attribute with no data that can be applied only to classes.
 */
using System;
using UnityEngine;

[AttributeUsage( AttributeTargets.Class )]
internal class ModalStartDelayAttribute : Attribute
{
	public ModalStartDelayAttribute()
	{
	}
}
