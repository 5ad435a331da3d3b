/*
 * Language codes with implicit values, from ja at 0 to es at 7.
 */
using UnityEngine;

namespace President {
    public enum Language {
        ja,
        en,
        ch,
        kr,
        fr,
        it,
        de,
        es,
    }
}
