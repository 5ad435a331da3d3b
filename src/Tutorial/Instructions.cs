using System.Collections.Generic;
using President.Models;
using President.Tutorial.Defs;

namespace President.Tutorial {
    /// <summary>
    /// A tutorial shipped as a data asset: its steps, what stays locked while they run, and the
    /// LangPack its messages are read from. Instructions.Get(name) loads it by its asset name.
    /// </summary>
    public class Instructions : SerializableAsset<Instructions>, IInstructionsProvider {
        [SerializableField("instructions")]
        List<TutorialInstruction> m_instructions = new List<TutorialInstruction>();

        [Optional]
        [SerializableField("lockGameUIButtons")]
        bool m_lockGameUIButtons;

        [Optional]
        [SerializableField("lockFeatures")]
        List<FeatureType> m_lockFeatures = new List<FeatureType>();

        [Optional]
        [SerializableField("lockActionSender")]
        bool m_lockActionSender;

        [Optional]
        [SerializableField("cleanUpAfterInstructions")]
        bool m_cleanUpAfterInstructions;

        [Optional]
        [SerializableField("langPack")]
        string m_langPackName;

        public List<TutorialInstruction> instructions { get { return m_instructions; } }
        public bool lockGameUIButtons { get { return m_lockGameUIButtons; } }
        public IEnumerable<FeatureType> lockFeatures { get { return m_lockFeatures; } }
        public bool lockActionSender { get { return m_lockActionSender; } }
        public bool cleanUpAfterInstructions { get { return m_cleanUpAfterInstructions; } }
        public string langPackName { get { return m_langPackName; } }

        /// <summary>
        /// The pack named langPackName followed by the suffix of the player's company, since each
        /// company's instructor words the tutorial its own way. Null when no pack is named or
        /// none is shipped under that name.
        /// </summary>
        public LangPack langPack {
            get {
                if (string.IsNullOrEmpty(m_langPackName)) {
                    return null;
                }
                return SerializableAsset<LangPack>.Get(m_langPackName + Session.current.user.company.tutorialLangPackSuffix);
            }
        }
    }
}
