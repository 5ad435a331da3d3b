/*
 * Grid manipulator with no members beyond those of GridManipulator.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Grid {
	public class ExtendEffect : GridManipulator {
	}
}
