using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// 来訪者 (アバター) 設定 ViewModel。アバター・服の色・肌の色をスピナーで選び、選ぶたびにモデルを作り直す
	/// </summary>
	public class VisitorSettingViewModel : ViewModel
	{
		/// <summary>
		/// 一つのアバター
		/// </summary>
		public class AvatarViewModel : ViewModel
		{
			public AvatarViewModel(VisitorPassportDef def)
			{
				this.def = def;
			}

			public VisitorPassportDef def { get; private set; }
			public int passportId { get { return def.id; } }
			public string name { get { return def.name; } }

			/// <summary>
			/// The player has not seen this avatar yet.
			/// </summary>
			public bool isNew { get; set; }

			/// <summary>
			/// Seen on this screen while new; reported to the server when the screen closes.
			/// </summary>
			public bool markAsViewed { get; set; }
		}

		public Command OnClose = () => { };
		public Command OnNext = () => { };

		/// <summary>
		/// Gets each built model, or null when its assets failed to load.
		/// </summary>
		public Action<Visitor> OnSetVisitorModel = (v) => { };

		public Spinner AvatarSpinner;
		public Spinner SkinColorSpinner;
		public Spinner ClothColorSpinner;

		readonly bool m_loadNewFlags;
		bool m_avatarsLoaded;
		List<AvatarViewModel> m_avatars = new List<AvatarViewModel>();

		/// <summary>
		/// loadNewFlags asks the server which avatars are new.
		/// </summary>
		public VisitorSettingViewModel(bool loadNewFlags)
		{
			m_loadNewFlags = loadNewFlags;
		}

		public List<AvatarViewModel> visitorAvatars { get { return m_avatars; } }

		public int selectedModelId { get; private set; }
		public int selectedColorIndex { get; private set; }
		public int selectedSkinColorIndex { get; private set; }

		AvatarViewModel selectedAvatar
		{
			get { return m_avatars.FirstOrDefault(a => a.passportId == selectedModelId); }
		}

		public string selectedName
		{
			get { return selectedAvatar != null ? selectedAvatar.name : string.Empty; }
		}

		public int clothColorCount
		{
			get { return selectedAvatar != null ? selectedAvatar.def.clothColors.Count : 0; }
		}

		public int skinColorCount
		{
			get { return selectedAvatar != null && selectedAvatar.def.skinColors != null ? selectedAvatar.def.skinColors.Count : 0; }
		}

		/// <summary>
		/// Fills the avatar list with the avatars a player may choose.
		/// </summary>
		public void LoadAvatars()
		{
			m_avatars = Def<VisitorPassportDef>.GetAll().Where(d => d.isPlayable).Select(d => new AvatarViewModel(d)).ToList();

			if (!m_loadNewFlags) {
				m_avatarsLoaded = true;
				SetDirty();
				return;
			}

			HttpManager.I.VisitorList(list => {
				foreach (var v in list.visitors) {
					var avatar = m_avatars.FirstOrDefault(a => a.passportId == v.passportId);
					if (avatar != null) avatar.isNew = v.isNew;
				}
				MarkSelectedAsViewed();
				m_avatarsLoaded = true;
				SetDirty();
			});
		}

		public bool AllAvatarsLoaded()
		{
			return m_avatarsLoaded;
		}

		/// <summary>
		/// Selects the avatar and colors and builds its model. With moveSpinners the spinners
		/// turn to the selection.
		/// </summary>
		public void LoadModel(int passportId, int variationNum, int skinVariationNum, bool moveSpinners, int timeout)
		{
			selectedModelId = passportId;
			selectedColorIndex = variationNum;
			selectedSkinColorIndex = skinVariationNum;
			MarkSelectedAsViewed();

			if (moveSpinners) {
				var index = m_avatars.FindIndex(a => a.passportId == passportId);
				if (AvatarSpinner != null && index >= 0) AvatarSpinner.ScrollTo(index, true);
				if (ClothColorSpinner != null) ClothColorSpinner.ScrollTo(variationNum, true);
				if (SkinColorSpinner != null) SkinColorSpinner.ScrollTo(skinVariationNum, true);
			}

			var def = Def<VisitorPassportDef>.Get(passportId);
			var skinColor = def.skinColors.IsNullOrEmpty() ? UnityEngine.Color.black : def.skinColors[skinVariationNum].color;
			Visitor.Create(def.modelPath, VisitorPassportDef.clothTexPath(variationNum), skinColor, (visitor, holder, error) => {
				// Only the latest selection is shown; a model that arrives late is dropped.
				if (passportId != selectedModelId || variationNum != selectedColorIndex || skinVariationNum != selectedSkinColorIndex) {
					if (visitor != null) UnityEngine.Object.Destroy(visitor.gameObject);
					return;
				}
				OnSetVisitorModel(error ? null : visitor);
			}, timeout);
			SetDirty();
		}

		void MarkSelectedAsViewed()
		{
			var avatar = selectedAvatar;
			if (avatar != null && avatar.isNew) avatar.markAsViewed = true;
		}

		/// <summary>
		/// アバター選択 (引数はスピナーの番号)
		/// </summary>
		void OnSelectAvatar(object index)
		{
			var avatar = m_avatars[(int)index];
			// Another avatar starts from its own default colors.
			LoadModel(avatar.passportId, avatar.def.defaultClothColor, avatar.def.defaultSkinColor, false, 0);
		}

		/// <summary>
		/// 服の色選択 (引数はスピナーの番号)
		/// </summary>
		void OnSelectClothColor(object index)
		{
			LoadModel(selectedModelId, (int)index, selectedSkinColorIndex, false, 0);
		}

		/// <summary>
		/// 肌の色選択 (引数はスピナーの番号)
		/// </summary>
		void OnSelectSkinColor(object index)
		{
			LoadModel(selectedModelId, selectedColorIndex, (int)index, false, 0);
		}
	}
}
