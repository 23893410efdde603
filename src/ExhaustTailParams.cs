/*
 * Holds an ExhaustTail.Params set that child ExhaustTail components use when their
 * getParamsFromParent is set.
 */
using UnityEngine;

public class ExhaustTailParams : Base
{
	public  ExhaustTail.Params parameters;
	public bool getParamsFromParent = false;
}
