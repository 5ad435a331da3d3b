/*
 * Base class for level definitions that the LevelIndexer keeps under one shared tag. It provides
 * the next level, the previous level, all earlier levels, and lookup by value.
 */
namespace President.Models.Defs
{
    using System.Collections.Generic;


    public abstract class LevelDefBase<T> : Def<T>, ILevelable where T : Def, ILevelable
    {
        public abstract int GetValue();

        public abstract int GetTargetValue();

        #region タグ

        /// <summary>
        /// Boxed 1, used as the tag for every subclass, so all such levels share one index
        /// sequence.
        /// </summary>
        public static readonly object defaultTag = 1;

        object ILevelable.tag
        {
            get
            {
                return defaultTag;
            }
        }

        #endregion タグ

        #region 定義エクステンション

        /// <summary>
        ///     次のレベルを取る
        /// </summary>
        public T GetNextLevel()
        {
            return Indexer<LevelIndexer>().GetNext(this as T);
        }

        /// <summary>
        ///     前のレベルを取る
        /// </summary>
        public T GetPrevLevel()
        {
            return Indexer<LevelIndexer>().GetPrev(this as T);
        }

        /// <summary>
        ///     0からのリスト
        /// </summary>
        /// <returns>0からの全てのレベル</returns>
        public IEnumerable<T> GetPrevLevelsAndSelf()
        {
            T level = this as T;

            // Yields this level first, then each earlier level in turn. It stops on null, or when
            // GetPrevLevel returns the same level, which would otherwise loop forever.
            while (level != null)
            {
                yield return level as T;
                var nextLevel = (level as LevelDefBase<T>).GetPrevLevel();
                if (nextLevel == level)
                    break;

                level = nextLevel;
            }
        }

        public static T GetByValue(int value)
        {
            return Indexer<LevelIndexer>().Get<T>(value, defaultTag);
        }
        #endregion 定義エクステンション
    }

}
