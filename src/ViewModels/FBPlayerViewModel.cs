/*
 * Wraps one Facebook friend for a ranking row. Rank text and top-three flags come from the
 * friend's rank. The profile picture becomes an unlit transparent material only once
 * LoadProfilePicture finds a texture, so until then showPicture is false and pictureMaterial is
 * null.
 */
using Message;
using President.Models.Defs;
using President.Models;
using System;
using static President.FacebookController;
using UnityEngine;

namespace President.ViewModels 
{
		public class FBPlayerViewModel : ViewModel
		{
				private readonly string SHADER_NAME = "Unlit/Transparent";

				private FBFriend m_friend;
				private Material m_profileMat;

				public FBPlayerViewModel(FBFriend friend)
				{
						m_friend = friend;
				}

				public void LoadProfilePicture()
				{			
						// Returns early once a material exists, so repeated calls create at most
						// one material. A friend whose picture is still null is retried on the
						// next call.
						if (m_profileMat != null) { return; }

						//マテリアルの作成
						if (m_profileMat == null && m_friend.profilePicture != null) 
						{
								m_profileMat = new Material(Shader.Find(SHADER_NAME));
								m_profileMat.mainTexture = m_friend.profilePicture;
				// Marks dirty only when a material was made, so the view redraws with the picture.
				SetDirty ();
						}
				}

				//順位 (1,2,3,...9)+_st, nd, rd, th
				public string order { get {
								if(m_friend.rank == 1){ return "1st"; }
								if(m_friend.rank == 2){ return "2nd"; }
								if(m_friend.rank == 3){ return "3rd"; }
								// Ranks above three take a plain suffix, e.g. rank 4 gives "4th".
								return String.Format("{0}th",m_friend.rank);
						} 
				}

				//ユーザー名
				public string name { get { return m_friend.name; } }

				//総資産
				public string point { get { return m_friend.score.ToString(); } }

				//FB画像表示有無
				public bool showPicture{ get { return m_profileMat != null; } }

				public Material pictureMaterial { get { return m_profileMat; } }

				//1位マーク
				public bool is1st { get { return m_friend.rank == 1; } }

				//2位マーク
				public bool is2nd { get { return m_friend.rank == 2; } }

				//3位マーク
				public bool is3rd { get { return m_friend.rank == 3; } }


		}
}
