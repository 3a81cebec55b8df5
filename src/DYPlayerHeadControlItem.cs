/*
 * Tags an operatable button with its head control type.
 */
using System;
using UnityEngine;

public class DYPlayerHeadControlItem : OperatableButton
{
	public DYPlayerHeadControlItemType Type;
}
