/*
 * Wraps an AttackerSelectorViewModel bound to a serialized binding context and forwards attacker
 * queries to it. InitializeAttackerList must run first; until then every query returns null.
 */
using President.Binders;
using President.ViewModels;
using System.Collections.Generic;
using UnityEngine;

namespace President.Game
{
    [RequireComponent(typeof(UIObject))]
    public class AttackerSelector : MonoBehaviour
    {
        [SerializeField]
        private BindingContext m_context = null;
        private AttackerSelectorViewModel m_viewModel = null;


        /// <summary>
        /// リストの初期作成
        /// </summary>
        public void InitializeAttackerList()
        {
            // Disposes the previous view model before replacing it, so calling this again rebuilds
            // the list from a fresh model.
            if (m_viewModel != null)
            {
                m_viewModel.Dispose();
            }
            m_viewModel = new AttackerSelectorViewModel();
            // Binding the new model to the context lets the bound views show the new list.
            m_context.SetViewModel(m_viewModel);
        }


        /// <summary>
        /// 選択状態の武器取得
        /// </summary>
        public Def<Models.Defs.ItemDef>.Ref<Models.Defs.SpecialistItemDef> GetSelectedAttacker()
        {
            // Returns null instead of throwing when the list has not been built yet.
            if (m_viewModel == null)
            {
                return null;
            }
            return m_viewModel.GetSelectedAttacker();

        }

        /// <summary>
        /// 直前に選択されていた武器取得
        /// </summary>
        public Def<Models.Defs.ItemDef>.Ref<Models.Defs.SpecialistItemDef> GetLastSelectedAttacker()
        {
            if (m_viewModel == null)
            {
                return null;
            }
            return m_viewModel.GetLastSelectedAttacker();
        }

        
        /// <summary>
        /// アセットバンドルとして参照しているものから同一性が保証されているAttacker(アイテム)取得
        /// </summary>
        public Def<Models.Defs.ItemDef>.Ref<Models.Defs.SpecialistItemDef> GetAttacker(Def<Models.Defs.ItemDef>.Ref<Models.Defs.SpecialistItemDef> item)
        {
            if (m_viewModel == null)
            {
                return null;
            }
            // Resolves the given item through the view model; null before initialization.
            return m_viewModel.GetAttacker(item);
        }

        /// <summary>
        /// 全Attacker取得
        /// </summary>
        public List<Def<Models.Defs.ItemDef>.Ref<Models.Defs.SpecialistItemDef>> GetAllAttackers()
        {
            if(m_viewModel==null)
            {
                // Callers must check for null before iterating, since this runs before
                // initialization too.
                return null;
            }
            return m_viewModel.GetAllAttackers();
        }
    }
}
