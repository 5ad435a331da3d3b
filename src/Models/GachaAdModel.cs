/*
 * Pairs a gacha ID with the image shown on its drum, converting the XorInt and TranslateModel
 * fields to a plain int and string on each read.
 */
namespace President.Models
{
    public class GachaAdModel
    {
        [SerializableField("gachaId", "ガチャID") ]
        protected XorInt m_gachaId;

        [SerializableField("adFileName", "バナー用画像") ]
        protected TranslateModel m_adFileName;

        public GachaAdModel()
        {
        }

        // accessor
        public int gachaId { 
            get
            {
                return m_gachaId;
            }
        }

        public string adFileName { 
            get
            {
                return m_adFileName;
            }
        }
    }
}
