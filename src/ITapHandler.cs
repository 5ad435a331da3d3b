/*
 * Contract for tap handlers whose RespondTo method returns a bool.
 */
using UnityEngine;

namespace President {
    public interface ITapHandler {
        bool RespondTo();
        }
    }
