/*
 * Contract for objects whose description depends on a System.Type passed in.
 */
using UnityEngine;
using System;

namespace President {
    public interface IHasDescriptionWithTypeAttribute {
        string GetDescription(Type t);
    }
}
