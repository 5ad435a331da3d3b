/*
 * Keeps a static registry that maps each handled type to an integer id and a bundle of per-type
 * delegates, and uses it to turn objects into signed byte arrays, rebuild them from a Disposition,
 * copy them, and run per-type check, dispose and async hooks. The static constructor registers
 * every type in a fixed order, and that order decides each id. Every public entry point finds the
 * value's exact runtime type, looks up its id, fetches the matching ClassInfo and calls one of its
 * delegates. serialize runs the type's delegate against a BinaryWriter over memory and throws if
 * the delegate recorded a failure. deserialize reads a type id, builds a blank instance with the
 * type's init delegate and lets the type's deserialize delegate fill it. All tables are static and
 * shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;


using UnityEngine;

namespace President {
    /// <summary>
    /// Every member is static, so the registry is process-wide. The nested classes are the data
    /// types it registers, each with a parameterless constructor for init and a copy constructor
    /// for copy.
    /// </summary>
    public class StaticObjSerializer {
        public static bool enabled = true;

        /// <summary>
        /// Maps each registered type to its id. addType reads its Count to choose the next id.
        /// copy() and the last-position check in deserialize index it directly, so a type missing
        /// from it throws KeyNotFoundException there.
        /// </summary>
        private static Dictionary<Type, int> typeToId;
        /// <summary>
        /// Holds the same pairs as typeToId, because addType writes both. trySerialize, serialize,
        /// tryDispose and tryAsyncSerialize look here first and fall back to typeToId, so with
        /// these registrations both lookups give the same id.
        /// </summary>
        private static Dictionary<Type, int> typeToIdDirect;
        /// <summary>
        /// Maps each id to its delegates. deserialize looks up ids read back from stored data here,
        /// so the data can only be rebuilt while each id still maps to the type that wrote it.
        /// </summary>
        private static Dictionary<int, ClassInfo> typeTable;

        /// <summary>
        /// Runs once, before the first use of the class. Each type's id is its zero-based position
        /// in this sequence: MutantChooseMode is 0, TestMutant 1, Cell 17, Inverted 18, Cell[] 26
        /// and Inverted[] 27, for 28 ids in all. Inserting, removing or moving a registration
        /// shifts the ids of every later type, so bytes written before the change would be read
        /// back as other types.
        /// </summary>
        static StaticObjSerializer() {
            typeTable = new Dictionary<int, ClassInfo>();
            typeToId = new Dictionary<Type, int>();
            typeToIdDirect = new Dictionary<Type, int>();

            // Id 0. The six delegates are, in order: init builds a blank instance; copy calls the
            // copy constructor; trySerialize accepts without checks; the serialize delegate
            // replaces DesktopStorable with its serialized form; async does nothing; deserialize
            // reads one value back into DesktopStorable.
            addType<MutantChooseMode>(() => new MutantChooseMode(), (e) => new MutantChooseMode((MutantChooseMode) e), (e) => {
                MutantChooseMode obj = (MutantChooseMode) e;
                return true;
            }, (e, s) => {
                MutantChooseMode obj = (MutantChooseMode) e;
                try {
                    // The result is written back into the instance being serialized, so this call
                    // changes the object. A null field stays null, because serialize returns null
                    // for null input.
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    // On success the flag is set to false. This replaces a true left by an earlier
                    // delegate that used the same state, while Reason keeps its earlier text.
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        // New text goes in front of older text. For example, if Reason is "B" and
                        // the new exception prints "A", Reason becomes "A\nB", newest first.
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                MutantChooseMode obj = (MutantChooseMode) e;
                return true;
            }, (e, ds) => {
                MutantChooseMode obj = (MutantChooseMode) e;
                // The value read must be an sbyte[] or null. Any other type makes the cast throw
                // InvalidCastException.
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 1. It has the same delegate shape as id 0: the DesktopStorable field is replaced
            // on serialize and read back as sbyte[] on deserialize.
            addType<TestMutant>(() => new TestMutant(), (e) => new TestMutant((TestMutant) e), (e) => {
                TestMutant obj = (TestMutant) e;
                return true;
            }, (e, s) => {
                TestMutant obj = (TestMutant) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                TestMutant obj = (TestMutant) e;
                return true;
            }, (e, ds) => {
                TestMutant obj = (TestMutant) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 2. Unlike the DesktopStorable types, its serialize delegate leaves the object
            // unchanged, and its deserialize delegate reads one value into Cells as a Color32[].
            addType<OpenCLImageInversion>(() => new OpenCLImageInversion(), (e) => new OpenCLImageInversion((OpenCLImageInversion) e), (e) => {
                OpenCLImageInversion obj = (OpenCLImageInversion) e;
                return true;
            }, (e, s) => {
                OpenCLImageInversion obj = (OpenCLImageInversion) e;
                try {
                    // The returned array is not stored anywhere. The call affects the state only
                    // if it throws, through the catch below.
                    serialize(obj.Cells);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                OpenCLImageInversion obj = (OpenCLImageInversion) e;
                return true;
            }, (e, ds) => {
                OpenCLImageInversion obj = (OpenCLImageInversion) e;
                // The value read must be a Color32[] or null, or the cast throws.
                obj.Cells = (Color32[]) deserialize(ds);
                return true;
            });
            // Id 3. It uses the same delegates as id 2, acting on its own Cells field.
            addType<OpenCLImageTest>(() => new OpenCLImageTest(), (e) => new OpenCLImageTest((OpenCLImageTest) e), (e) => {
                OpenCLImageTest obj = (OpenCLImageTest) e;
                return true;
            }, (e, s) => {
                OpenCLImageTest obj = (OpenCLImageTest) e;
                try {
                    serialize(obj.Cells);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                OpenCLImageTest obj = (OpenCLImageTest) e;
                return true;
            }, (e, ds) => {
                OpenCLImageTest obj = (OpenCLImageTest) e;
                obj.Cells = (Color32[]) deserialize(ds);
                return true;
            });
            // Id 4. DesktopStorable shape: the field is replaced with its serialized form and
            // later read back as sbyte[].
            addType<CellularAutomataChoose>(() => new CellularAutomataChoose(), (e) => new CellularAutomataChoose((CellularAutomataChoose) e), (e) => {
                CellularAutomataChoose obj = (CellularAutomataChoose) e;
                return true;
            }, (e, s) => {
                CellularAutomataChoose obj = (CellularAutomataChoose) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                CellularAutomataChoose obj = (CellularAutomataChoose) e;
                return true;
            }, (e, ds) => {
                CellularAutomataChoose obj = (CellularAutomataChoose) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 5. DesktopStorable shape, with the same failure recording and a single sbyte[]
            // read on deserialize.
            addType<XORFieldTest>(() => new XORFieldTest(), (e) => new XORFieldTest((XORFieldTest) e), (e) => {
                XORFieldTest obj = (XORFieldTest) e;
                return true;
            }, (e, s) => {
                XORFieldTest obj = (XORFieldTest) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                XORFieldTest obj = (XORFieldTest) e;
                return true;
            }, (e, ds) => {
                XORFieldTest obj = (XORFieldTest) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 6. DesktopStorable shape.
            addType<CellularAutomataLifeWithTestMutation>(() => new CellularAutomataLifeWithTestMutation(), (e) => new CellularAutomataLifeWithTestMutation((CellularAutomataLifeWithTestMutation) e), (e) => {
                CellularAutomataLifeWithTestMutation obj = (CellularAutomataLifeWithTestMutation) e;
                return true;
            }, (e, s) => {
                CellularAutomataLifeWithTestMutation obj = (CellularAutomataLifeWithTestMutation) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                CellularAutomataLifeWithTestMutation obj = (CellularAutomataLifeWithTestMutation) e;
                return true;
            }, (e, ds) => {
                CellularAutomataLifeWithTestMutation obj = (CellularAutomataLifeWithTestMutation) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 7. DesktopStorable shape.
            addType<CellularAutomataLifeWithImageMutation>(() => new CellularAutomataLifeWithImageMutation(), (e) => new CellularAutomataLifeWithImageMutation((CellularAutomataLifeWithImageMutation) e), (e) => {
                CellularAutomataLifeWithImageMutation obj = (CellularAutomataLifeWithImageMutation) e;
                return true;
            }, (e, s) => {
                CellularAutomataLifeWithImageMutation obj = (CellularAutomataLifeWithImageMutation) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                CellularAutomataLifeWithImageMutation obj = (CellularAutomataLifeWithImageMutation) e;
                return true;
            }, (e, ds) => {
                CellularAutomataLifeWithImageMutation obj = (CellularAutomataLifeWithImageMutation) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 8. DesktopStorable shape.
            addType<CellularAutomataLifeOpenCLImages>(() => new CellularAutomataLifeOpenCLImages(), (e) => new CellularAutomataLifeOpenCLImages((CellularAutomataLifeOpenCLImages) e), (e) => {
                CellularAutomataLifeOpenCLImages obj = (CellularAutomataLifeOpenCLImages) e;
                return true;
            }, (e, s) => {
                CellularAutomataLifeOpenCLImages obj = (CellularAutomataLifeOpenCLImages) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                CellularAutomataLifeOpenCLImages obj = (CellularAutomataLifeOpenCLImages) e;
                return true;
            }, (e, ds) => {
                CellularAutomataLifeOpenCLImages obj = (CellularAutomataLifeOpenCLImages) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 9. DesktopStorable shape.
            addType<CellularAutomataParityWithImageMutation>(() => new CellularAutomataParityWithImageMutation(), (e) => new CellularAutomataParityWithImageMutation((CellularAutomataParityWithImageMutation) e), (e) => {
                CellularAutomataParityWithImageMutation obj = (CellularAutomataParityWithImageMutation) e;
                return true;
            }, (e, s) => {
                CellularAutomataParityWithImageMutation obj = (CellularAutomataParityWithImageMutation) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                CellularAutomataParityWithImageMutation obj = (CellularAutomataParityWithImageMutation) e;
                return true;
            }, (e, ds) => {
                CellularAutomataParityWithImageMutation obj = (CellularAutomataParityWithImageMutation) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 10. DesktopStorable shape.
            addType<XORFieldWithTestMutation>(() => new XORFieldWithTestMutation(), (e) => new XORFieldWithTestMutation((XORFieldWithTestMutation) e), (e) => {
                XORFieldWithTestMutation obj = (XORFieldWithTestMutation) e;
                return true;
            }, (e, s) => {
                XORFieldWithTestMutation obj = (XORFieldWithTestMutation) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                XORFieldWithTestMutation obj = (XORFieldWithTestMutation) e;
                return true;
            }, (e, ds) => {
                XORFieldWithTestMutation obj = (XORFieldWithTestMutation) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 11. DesktopStorable shape.
            addType<XORFieldOpenCLImages>(() => new XORFieldOpenCLImages(), (e) => new XORFieldOpenCLImages((XORFieldOpenCLImages) e), (e) => {
                XORFieldOpenCLImages obj = (XORFieldOpenCLImages) e;
                return true;
            }, (e, s) => {
                XORFieldOpenCLImages obj = (XORFieldOpenCLImages) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                XORFieldOpenCLImages obj = (XORFieldOpenCLImages) e;
                return true;
            }, (e, ds) => {
                XORFieldOpenCLImages obj = (XORFieldOpenCLImages) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 12. DesktopStorable shape.
            addType<CellularAutomataParity>(() => new CellularAutomataParity(), (e) => new CellularAutomataParity((CellularAutomataParity) e), (e) => {
                CellularAutomataParity obj = (CellularAutomataParity) e;
                return true;
            }, (e, s) => {
                CellularAutomataParity obj = (CellularAutomataParity) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                CellularAutomataParity obj = (CellularAutomataParity) e;
                return true;
            }, (e, ds) => {
                CellularAutomataParity obj = (CellularAutomataParity) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 13. DesktopStorable shape.
            addType<PetriNet>(() => new PetriNet(), (e) => new PetriNet((PetriNet) e), (e) => {
                PetriNet obj = (PetriNet) e;
                return true;
            }, (e, s) => {
                PetriNet obj = (PetriNet) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                PetriNet obj = (PetriNet) e;
                return true;
            }, (e, ds) => {
                PetriNet obj = (PetriNet) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 14. DesktopStorable shape.
            addType<XORFieldTestMutant>(() => new XORFieldTestMutant(), (e) => new XORFieldTestMutant((XORFieldTestMutant) e), (e) => {
                XORFieldTestMutant obj = (XORFieldTestMutant) e;
                return true;
            }, (e, s) => {
                XORFieldTestMutant obj = (XORFieldTestMutant) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                XORFieldTestMutant obj = (XORFieldTestMutant) e;
                return true;
            }, (e, ds) => {
                XORFieldTestMutant obj = (XORFieldTestMutant) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 15. DesktopStorable shape.
            addType<XORFieldWithImageMutation>(() => new XORFieldWithImageMutation(), (e) => new XORFieldWithImageMutation((XORFieldWithImageMutation) e), (e) => {
                XORFieldWithImageMutation obj = (XORFieldWithImageMutation) e;
                return true;
            }, (e, s) => {
                XORFieldWithImageMutation obj = (XORFieldWithImageMutation) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                XORFieldWithImageMutation obj = (XORFieldWithImageMutation) e;
                return true;
            }, (e, ds) => {
                XORFieldWithImageMutation obj = (XORFieldWithImageMutation) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 16. DesktopStorable shape. It is the last type registered before Cell, which is
            // why Cell gets id 17.
            addType<Test3Mutant>(() => new Test3Mutant(), (e) => new Test3Mutant((Test3Mutant) e), (e) => {
                Test3Mutant obj = (Test3Mutant) e;
                return true;
            }, (e, s) => {
                Test3Mutant obj = (Test3Mutant) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                Test3Mutant obj = (Test3Mutant) e;
                return true;
            }, (e, ds) => {
                Test3Mutant obj = (Test3Mutant) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 17, the value the last-position check in deserialize compares against. The copy
            // delegate calls Cell's copy constructor, which copies each of the three Inverted[]
            // fields through copy(). The serialize and deserialize delegates both handle the
            // fields in the order reactants, products, protocell.
            addType<Cell>(() => new Cell(), (e) => new Cell((Cell) e), (e) => {
                Cell obj = (Cell) e;
                return true;
            }, (e, s) => {
                Cell obj = (Cell) e;
                try {
                    // The three calls run in a fixed order. Their results are discarded, so only
                    // an exception from one of them is recorded, and any later calls in the block
                    // are then skipped.
                    serialize(obj.reactants);
                    serialize(obj.products);
                    serialize(obj.protocell);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                Cell obj = (Cell) e;
                return true;
            }, (e, ds) => {
                Cell obj = (Cell) e;
                // The reads must follow the same order as the serialize calls. Swapping either
                // side would put one array into the wrong field. Each value read must be an
                // Inverted[] or null.
                obj.reactants = (Inverted[]) deserialize(ds);
                obj.products = (Inverted[]) deserialize(ds);
                obj.protocell = (Inverted[]) deserialize(ds);
                return true;
            });
            // Id 18. Inverted has no fields, so the serialize delegate only clears the failure
            // flag, and the deserialize delegate leaves the blank instance from init as it is.
            addType<Inverted>(() => new Inverted(), (e) => new Inverted((Inverted) e), (e) => {
                Inverted obj = (Inverted) e;
                return true;
            }, (e, s) => {
                Inverted obj = (Inverted) e;
                try {
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                Inverted obj = (Inverted) e;
                return true;
            }, (e, ds) => {
                Inverted obj = (Inverted) e;
                return true;
            });
            // Id 19. It has no fields and the same empty delegates as id 18.
            addType<NeuralTest>(() => new NeuralTest(), (e) => new NeuralTest((NeuralTest) e), (e) => {
                NeuralTest obj = (NeuralTest) e;
                return true;
            }, (e, s) => {
                NeuralTest obj = (NeuralTest) e;
                try {
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                NeuralTest obj = (NeuralTest) e;
                return true;
            }, (e, ds) => {
                NeuralTest obj = (NeuralTest) e;
                return true;
            });
            // Id 20. DesktopStorable shape.
            addType<Test2Mutant>(() => new Test2Mutant(), (e) => new Test2Mutant((Test2Mutant) e), (e) => {
                Test2Mutant obj = (Test2Mutant) e;
                return true;
            }, (e, s) => {
                Test2Mutant obj = (Test2Mutant) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                Test2Mutant obj = (Test2Mutant) e;
                return true;
            }, (e, ds) => {
                Test2Mutant obj = (Test2Mutant) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 21. DesktopStorable shape.
            addType<XORFieldGradientDesc>(() => new XORFieldGradientDesc(), (e) => new XORFieldGradientDesc((XORFieldGradientDesc) e), (e) => {
                XORFieldGradientDesc obj = (XORFieldGradientDesc) e;
                return true;
            }, (e, s) => {
                XORFieldGradientDesc obj = (XORFieldGradientDesc) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                XORFieldGradientDesc obj = (XORFieldGradientDesc) e;
                return true;
            }, (e, ds) => {
                XORFieldGradientDesc obj = (XORFieldGradientDesc) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 22. DesktopStorable shape.
            addType<ImageMutantChooseMode>(() => new ImageMutantChooseMode(), (e) => new ImageMutantChooseMode((ImageMutantChooseMode) e), (e) => {
                ImageMutantChooseMode obj = (ImageMutantChooseMode) e;
                return true;
            }, (e, s) => {
                ImageMutantChooseMode obj = (ImageMutantChooseMode) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                ImageMutantChooseMode obj = (ImageMutantChooseMode) e;
                return true;
            }, (e, ds) => {
                ImageMutantChooseMode obj = (ImageMutantChooseMode) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 23. DesktopStorable shape.
            addType<Test3>(() => new Test3(), (e) => new Test3((Test3) e), (e) => {
                Test3 obj = (Test3) e;
                return true;
            }, (e, s) => {
                Test3 obj = (Test3) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                Test3 obj = (Test3) e;
                return true;
            }, (e, ds) => {
                Test3 obj = (Test3) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 24. It has no fields, so, as with ids 18 and 19, serialize only clears the flag
            // and deserialize returns the blank instance.
            addType<NeuralImageInversion>(() => new NeuralImageInversion(), (e) => new NeuralImageInversion((NeuralImageInversion) e), (e) => {
                NeuralImageInversion obj = (NeuralImageInversion) e;
                return true;
            }, (e, s) => {
                NeuralImageInversion obj = (NeuralImageInversion) e;
                try {
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                NeuralImageInversion obj = (NeuralImageInversion) e;
                return true;
            }, (e, ds) => {
                NeuralImageInversion obj = (NeuralImageInversion) e;
                return true;
            });
            // Id 25, the last single-object type. DesktopStorable shape.
            addType<XORFieldTechnique>(() => new XORFieldTechnique(), (e) => new XORFieldTechnique((XORFieldTechnique) e), (e) => {
                XORFieldTechnique obj = (XORFieldTechnique) e;
                return true;
            }, (e, s) => {
                XORFieldTechnique obj = (XORFieldTechnique) e;
                try {
                    obj.DesktopStorable = serialize(obj.DesktopStorable);
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                XORFieldTechnique obj = (XORFieldTechnique) e;
                return true;
            }, (e, ds) => {
                XORFieldTechnique obj = (XORFieldTechnique) e;
                obj.DesktopStorable = (sbyte[]) deserialize(ds);
                return true;
            });
            // Id 26. init gives an empty array. copy uses Array.Clone, which makes a new array
            // holding the same Cell references, so the elements are shared. trySerialize checks
            // the length and then each element in index order, stopping at the first refusal; for
            // three elements where element 1 refuses, element 2 is never checked.
            addType<Cell[]>(() => new Cell[0], (e) => ((Array) e).Clone(), (e) => {
                Cell[] obj = (Cell[]) e;
                if (!trySerialize(obj.Length)) {
                    return false;
                }
                for (int i = 0; i < obj.Length; i++) {
                    Cell item = obj[i];
                    if (!trySerialize(item)) {
                        return false;
                    }
                }
                return true;
            }, (e, s) => {
                Cell[] obj = (Cell[]) e;
                try {
                    // The length goes first so the reader knows how many elements follow. Two
                    // elements are handled as length, element 0, element 1.
                    serialize(obj.Length);
                    for (int i = 0; i < obj.Length; i++) {
                        Cell item = obj[i];
                        serialize(item);
                    }
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                Cell[] obj = (Cell[]) e;
                return true;
            }, (e, ds) => {
                Cell[] obj = (Cell[]) e;
                // The stored length is read before any element. If it differs from the current
                // array's length, a local array of that size is allocated, and exactly that many
                // elements are then read. For example, with the empty init array and a stored
                // length of 3, a three-slot array is allocated and three Cells are read.
                int length = (int) deserialize(ds);
                if (obj.Length != length)
                    obj = new Cell[length];
                for (int i = 0; i < obj.Length; i++) {
                    Cell item = (Cell) deserialize(ds);
                    obj[i] = item;
                }
                return true;
            });
            // Id 27. It mirrors the Cell[] registration for Inverted elements. Cell's copy
            // constructor reaches its copy delegate through copy(), so copied Cells get new arrays
            // that hold the same Inverted objects.
            addType<Inverted[]>(() => new Inverted[0], (e) => ((Array) e).Clone(), (e) => {
                Inverted[] obj = (Inverted[]) e;
                if (!trySerialize(obj.Length)) {
                    return false;
                }
                for (int i = 0; i < obj.Length; i++) {
                    Inverted item = obj[i];
                    if (!trySerialize(item)) {
                        return false;
                    }
                }
                return true;
            }, (e, s) => {
                Inverted[] obj = (Inverted[]) e;
                try {
                    serialize(obj.Length);
                    for (int i = 0; i < obj.Length; i++) {
                        Inverted item = obj[i];
                        serialize(item);
                    }
                    s.SerializationFailed = false;
                } catch (Exception ex) {
                    s.SerializationFailed = true;
                    if (s.Reason != null) {
                        s.Reason = ex.ToString() + "\n" + s.Reason;
                    }
                    else {
                        s.Reason = ex.ToString();
                    }
                }
                return true;
            }, (e, ds) => {
                Inverted[] obj = (Inverted[]) e;
                return true;
            }, (e, ds) => {
                Inverted[] obj = (Inverted[]) e;
                int length = (int) deserialize(ds);
                if (obj.Length != length)
                    obj = new Inverted[length];
                for (int i = 0; i < obj.Length; i++) {
                    Inverted item = (Inverted) deserialize(ds);
                    obj[i] = item;
                }
                return true;
            });
        }

        /// <summary>
        /// Ids follow the number of distinct types already mapped: the first call gets 0 and each
        /// new type gets the next integer. This assumes each type is added once. Adding a type
        /// again would give it the id the next new type also receives. The fourth delegate becomes
        /// both the serialize and the dispose delegate inside ClassInfo.
        /// </summary>
        private static void addType<T>(Func<object> init, Func<object, object> copy, Func<object, bool> trySerialize, Func<object, Disposition, bool> disposeImpl, Func<object, Disposition, bool> async, Func<object, Disposition, bool> deserializeImpl) {
            int typeId = typeToId.Count;
            typeToId[typeof(T)] = typeId;
            typeToIdDirect[typeof(T)] = typeId;
            typeTable[typeId] = new ClassInfo(() => init(), copy, trySerialize, disposeImpl, async, deserializeImpl);
        }

        /// <summary>
        /// A null value is accepted at once, since there is nothing to check. Otherwise the value's
        /// exact runtime type must be registered, so an instance of a derived class is not matched.
        /// An unknown type throws instead of returning false. The result is whatever the type's
        /// trySerialize delegate returns.
        /// </summary>
        public static bool trySerialize(object val) {
            if (val == null) {
                return true;
            }
            Type type = val.GetType();
            int id;
            // Looks in typeToIdDirect first and falls back to typeToId. The message names the full
            // type, which helps find the registration that is missing.
            if (!typeToIdDirect.TryGetValue(type, out id)) {
                if (!typeToId.TryGetValue(type, out id)) {
                  throw new Exception("UNKNOWN TYPE ID FOR TYPE: " + type.FullName);
                }
            }
            ClassInfo cl;
            if (typeTable.TryGetValue(id, out cl)) {
                return cl.trySerialize(val);
            }
            else {
              throw new Exception("UNKNOWN TYPE ID: " + id);
            }
        }

        /// <summary>
        /// Returns null for null input. Otherwise it returns the bytes the type's serialize
        /// delegate wrote, each cast to sbyte.
        /// </summary>
        public static sbyte[] serialize(object val) {
            if (val == null) {
                return null;
            }
            // Raw byte and sbyte arrays are rejected before any lookup, so they cannot be passed
            // through this path.
            Assert.That(val.GetType() != typeof(System.Byte[]));
            Assert.That(val.GetType() != typeof(System.SByte[]));
            Type type = val.GetType();
            int id;
            if (!typeToIdDirect.TryGetValue(type, out id)) {
                if (!typeToId.TryGetValue(type, out id)) {
                  throw new Exception("UNKNOWN TYPE ID FOR TYPE: " + type.FullName);
                }
            }
            ClassInfo cl;
            if (typeTable.TryGetValue(id, out cl)) {
                // A fresh stream and writer are made for each call, so nested calls from inside a
                // delegate write to their own buffers and return their own arrays.
                MemoryStream stream = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(stream);
                // The type's serialize delegate writes into the BinaryWriter that is wrapped in
                // the state object. Its bool result is ignored here; a failure recorded in that
                // state is thrown once the writer is closed.
                Disposition state = SerializationState.serializeTo(writer);
                cl.serializeMethod(val, state);
                // Closing the writer flushes its buffer into the stream. MemoryStream.ToArray
                // still works after Close, which is why the bytes can be read after both are
                // closed.
                writer.Close();
                stream.Close();
                if (state.SerializationFailed) {
                    // The message is the Reason text the delegates gathered, newest exception
                    // first.
                    throw new Exception(state.Reason);
                }
                // Each byte is cast unchecked, so values 0 to 127 keep their value and 128 to 255
                // wrap; for example, 200 becomes -56.
                return Array.ConvertAll(stream.ToArray(), b => (sbyte) b);
            }
            else { 
              throw new Exception("UNKNOWN TYPE ID: " + id);
            }
        }

        /// <summary>
        /// Uses the same lookup as serialize. ClassInfo gets its dispose delegate from the same
        /// argument as its serialize delegate, so this runs the type's serialize delegate against
        /// disposeParams; for DesktopStorable types that replaces the field again. Every
        /// registration's delegate returns true, so a registered value gives true, and an
        /// unregistered one throws.
        /// </summary>
        public static bool tryDispose(object val, Disposition disposeParams) {
            if (val == null) {
                return true;
            }
            Type type = val.GetType();
            int id;
            if (!typeToIdDirect.TryGetValue(type, out id)) {
                if (!typeToId.TryGetValue(type, out id)) {
                  throw new Exception("UNKNOWN TYPE ID FOR TYPE: " + type.FullName);
                }
            }
            ClassInfo cl;
            if (typeTable.TryGetValue(id, out cl)) {
                return cl.disposeMethod(val, disposeParams);
            }
            else {
              throw new Exception("UNKNOWN TYPE ID: " + id);
            }
        }

        /// <summary>
        /// Dispatches to the type's async delegate. Each registration's async delegate only casts
        /// and returns true, so any registered value, or null, gives true; an unregistered type
        /// throws.
        /// </summary>
        public static bool tryAsyncSerialize(object val, Disposition asyncParams) {
            if (val == null) {
                return true;
            }
            Type type = val.GetType();
            int id;
            if (!typeToIdDirect.TryGetValue(type, out id)) {
                if (!typeToId.TryGetValue(type, out id)) {
                  throw new Exception("UNKNOWN TYPE ID FOR TYPE: " + type.FullName);
                }
            }
            ClassInfo cl;
            if (typeTable.TryGetValue(id, out cl)) {
                return cl.asyncMethod(val, asyncParams);
            }
            else {
              throw new Exception("UNKNOWN TYPE ID: " + id);
            }
        }

        /// <summary>
        /// Rebuilds one value from the state's storable buffer, starting at index i. It returns
        /// null when the state reports null and otherwise returns a newly built instance.
        /// </summary>
        public static object deserialize(Disposition state) {
            if (state.isNull()) {
                return null;
            }
            // Precondition: i must point inside storable, or the assertion stops the read.
            Assert.That(state.i <= state.storable.Length - 1);
            // A negative value at the current position makes it read a nested value from the same
            // state and return a copy of it through copy(). How deep that copy goes depends on the
            // type's copy delegate. A null nested result is passed back as null.
            if (state.storable[state.i] < 0) {
                object serial = deserialize(state);
                if (serial == null) {
                    return null;
                }
                else {
                    return copy(serial);
                }
            }
            // When i is on the last element, no id can be read followed by data. Only if that
            // element equals Cell's id (17) and typeStream still holds entries does the read
            // continue. For example, with a length of 5, i at 4, the value 17 and typeStream.Count
            // at 2, it recurses; any other case throws with the buffer length, index, typeStream
            // count and a stack trace.
            if (state.i == state.storable.Length - 1) {
              if (state.storable[state.i] == typeToId[typeof(Cell)] && state.typeStream.Count > 0) {
                  return deserialize(state);
              }
              throw new Exception("UNKNOWN TYPE ID: " + state.storable[state.i] + ": Array length " + state.storable.Length + " | Index " + state.i + "\ntypeStream.Count: " + state.typeStream.Count + "\n " + new System.Diagnostics.StackTrace().ToString());
            }
            // The type id is itself read as a nested value and must unbox to int; any other boxed
            // type makes the cast throw.
            int id = (int) deserialize(state);
            ClassInfo cl;
            if (typeTable.TryGetValue(id, out cl)) {
                // init gives a blank instance, and the type's delegate fills its fields from the
                // state in the order they were written. The instance is returned; the delegate's
                // bool result is not used.
                object instance = cl.init();
                cl.deserializeMethod(instance, state);
                return instance;
            }
            else { 
              throw new Exception("UNKNOWN TYPE ID: " + id);
            }
        }

        /// <summary>
        /// Returns null for null input. Otherwise it hands the value to its type's copy delegate.
        /// An unregistered type fails at the typeToId indexer with KeyNotFoundException, so the
        /// else branch is reached only if an id exists without a table entry.
        /// </summary>
        public static object copy(object original) {
            if (original == null) {
                return null;
            }
            ClassInfo cl;
            if (typeTable.TryGetValue(typeToId[original.GetType()], out cl)) {
                return cl.copyMethod(original);
            }
            else { 
              throw new Exception("UNKNOWN TYPE: \"" + original.GetType() + "\"");
            }
        }

        /// <summary>
        /// The copy constructor takes DesktopStorable from the original, so an instance produced
        /// through copy() shares its DesktopStorable array. The other types that have only a
        /// DesktopStorable field share this pattern.
        /// </summary>
        public class MutantChooseMode {

            public MutantChooseMode() {

            }

            public MutantChooseMode(MutantChooseMode original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        /// <summary>
        /// Same shape as MutantChooseMode: a single sbyte[] field shared by the copy constructor.
        /// </summary>
        public class TestMutant {

            public TestMutant() {

            }

            public TestMutant(TestMutant original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        /// <summary>
        /// The copy constructor shares the Cells array with the original. The serialize delegate
        /// leaves Cells unchanged, and the deserialize delegate sets it.
        /// </summary>
        public class OpenCLImageInversion {

            public OpenCLImageInversion() {

            }

            public OpenCLImageInversion(OpenCLImageInversion original) {
                Cells = original.Cells;
            }

            public Color32[] Cells;
        }

        /// <summary>
        /// Same layout and copy behaviour as OpenCLImageInversion.
        /// </summary>
        public class OpenCLImageTest {

            public OpenCLImageTest() {

            }

            public OpenCLImageTest(OpenCLImageTest original) {
                Cells = original.Cells;
            }

            public Color32[] Cells;
        }

        public class CellularAutomataChoose {

            public CellularAutomataChoose() {

            }

            public CellularAutomataChoose(CellularAutomataChoose original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class XORFieldTest {

            public XORFieldTest() {

            }

            public XORFieldTest(XORFieldTest original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class CellularAutomataLifeWithTestMutation {

            public CellularAutomataLifeWithTestMutation() {

            }

            public CellularAutomataLifeWithTestMutation(CellularAutomataLifeWithTestMutation original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class CellularAutomataLifeWithImageMutation {

            public CellularAutomataLifeWithImageMutation() {

            }

            public CellularAutomataLifeWithImageMutation(CellularAutomataLifeWithImageMutation original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class CellularAutomataLifeOpenCLImages {

            public CellularAutomataLifeOpenCLImages() {

            }

            public CellularAutomataLifeOpenCLImages(CellularAutomataLifeOpenCLImages original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class CellularAutomataParityWithImageMutation {

            public CellularAutomataParityWithImageMutation() {

            }

            public CellularAutomataParityWithImageMutation(CellularAutomataParityWithImageMutation original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class XORFieldWithTestMutation {

            public XORFieldWithTestMutation() {

            }

            public XORFieldWithTestMutation(XORFieldWithTestMutation original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class XORFieldOpenCLImages {

            public XORFieldOpenCLImages() {

            }

            public XORFieldOpenCLImages(XORFieldOpenCLImages original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class CellularAutomataParity {

            public CellularAutomataParity() {

            }

            public CellularAutomataParity(CellularAutomataParity original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class PetriNet {

            public PetriNet() {

            }

            public PetriNet(PetriNet original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class XORFieldTestMutant {

            public XORFieldTestMutant() {

            }

            public XORFieldTestMutant(XORFieldTestMutant original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class XORFieldWithImageMutation {

            public XORFieldWithImageMutation() {

            }

            public XORFieldWithImageMutation(XORFieldWithImageMutation original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class Test3Mutant {

            public Test3Mutant() {

            }

            public Test3Mutant(Test3Mutant original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        /// <summary>
        /// The only nested type whose copy constructor copies its arrays instead of sharing them.
        /// </summary>
        public class Cell {

            public Cell() {

            }

            /// <summary>
            /// Each field goes through copy() and then the Inverted[] registration's Array.Clone,
            /// so the copy gets new arrays holding the same Inverted objects. A null field stays
            /// null, because copy returns null. Replacing an element in the copy's array does not
            /// affect the original.
            /// </summary>
            public Cell(Cell original) {
                reactants = copy(original.reactants) as Inverted[];
                products = copy(original.products) as Inverted[];
                protocell = copy(original.protocell) as Inverted[];
            }

            /// <summary>
            /// The three fields are written and read in declaration order: reactants, then
            /// products, then protocell.
            /// </summary>
            public Inverted[] reactants;

            public Inverted[] products;

            public Inverted[] protocell;
        }

        /// <summary>
        /// Has no fields, so the copy constructor has nothing to copy, and a copy is a new empty
        /// instance.
        /// </summary>
        public class Inverted {

            public Inverted() {

            }

            public Inverted(Inverted original) {
            }
        }

        /// <summary>
        /// Has no fields, so its copy and serialization carry no data.
        /// </summary>
        public class NeuralTest {

            public NeuralTest() {

            }

            public NeuralTest(NeuralTest original) {

            }
        }

        public class Test2Mutant {

            public Test2Mutant() {

            }

            public Test2Mutant(Test2Mutant original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class XORFieldGradientDesc {

            public XORFieldGradientDesc() {

            }

            public XORFieldGradientDesc(XORFieldGradientDesc original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class ImageMutantChooseMode {

            public ImageMutantChooseMode() {

            }

            public ImageMutantChooseMode(ImageMutantChooseMode original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        public class Test3 {

            public Test3() {

            }

            public Test3(Test3 original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        /// <summary>
        /// Has no fields, like NeuralTest, so a copy or a rebuilt instance is a new empty object.
        /// </summary>
        public class NeuralImageInversion {

            public NeuralImageInversion() {

            }

            public NeuralImageInversion(NeuralImageInversion original) {

            }
        }

        public class XORFieldTechnique {

            public XORFieldTechnique() {

            }

            public XORFieldTechnique(XORFieldTechnique original) {
                DesktopStorable = original.DesktopStorable;
            }

            public sbyte[] DesktopStorable;
        }

        /// <summary>
        /// One instance per registered type, stored in typeTable under that type's id. All fields
        /// are readonly, so a type's delegates cannot change after registration.
        /// </summary>
        public class ClassInfo {
            /// <summary>
            /// addType passes a lambda that calls the caller's init, so this delegate builds a new
            /// blank instance on each call.
            /// </summary>
            public readonly Func<object> init;
            public readonly Func<object, object> copyMethod;
            /// <summary>
            /// Consulted only by the public trySerialize. Array registrations use it to check each
            /// element, and every other registration accepts without checks.
            /// </summary>
            public readonly Func<object, bool> trySerialize;
            public readonly Func<object, Disposition, bool> serializeMethod;
            public readonly Func<object, Disposition, bool> disposeMethod;
            public readonly Func<object, Disposition, bool> asyncMethod;
            public readonly Func<object, Disposition, bool> deserializeMethod;

            public ClassInfo(Func<object> init, Func<object, object> copy, Func<object, bool> trySerialize, Func<object, Disposition, bool> disposeImpl, Func<object, Disposition, bool> async, Func<object, Disposition, bool> deserializeImpl) {
                this.init = init;
                this.copyMethod = copy;
                this.trySerialize = trySerialize;
                // serializeMethod and disposeMethod both receive disposeImpl, so they are the same
                // delegate. serialize and tryDispose therefore run identical code, each against
                // its own Disposition.
                this.serializeMethod = disposeImpl;
                this.disposeMethod = disposeImpl;
                this.asyncMethod = async;
                // Called by deserialize on a blank instance from init. It must read fields in the
                // same order the serialize delegate wrote them.
                this.deserializeMethod = deserializeImpl;
            }
        }
    }
}
