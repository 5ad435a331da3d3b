/*
 * Contract for objects that expose a sequence of IValidatable items.
 */
using System.Collections.Generic;

namespace President {
    public interface IHasValidatables {
        IEnumerable<IValidatable> validatables { get; }
        }
    }
