/*
 * Wraps a Unity TextMesh so its text can come from a GameString key, pass through an optional
 * format string, get wrapped by a LineBreak component, and be mirrored to a tk2dTextMesh and an
 * outline component. Awake moves the mesh's scale into characterSize at font size 64, applies the
 * GameString font and material, and adds the outline component when an effect is set. Start then
 * hands this helper to that component and pushes the current text, amount and color. Key text is
 * refreshed on enable, on font texture rebuilds and in editor gizmo drawing; dynamic instances
 * skip key lookups.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// TextMesh用ヘルパクラス
/// 1. 無駄なタイプを排除する
/// 2. 大きめ(64, 64)でレンダされる内容をスケール変更する
/// 3. GameStringのキーを使って表示文字列を自動設定する
/// </summary>
public class TextMeshHelper : MonoBehaviour {
 
  /// <summary>
  /// TextMesh effect type
  /// </summary>
    public enum Effect { NONE, SHADOW, OUTLINE };

  [SerializeField]
  TextMesh m_TextMesh = null;           //!< 対象TextMesh

  [SerializeField]
  private string KeyString = null;      //!< 文字列キー
  [SerializeField]
  private bool IsDynamic = false;       //!< ダイナミック（スクリプトから変更する場合はYES）
  [SerializeField]
  private bool AdjustLocalizeSize = false;      //!< 言語ごとのサイズ調整を行う(基準文字数の2倍を超える場合に縮小する)
  [SerializeField]
  private string Format = null;

  [SerializeField]
  private Effect m_textEffect = Effect.NONE;

  [SerializeField, Obsolete]
  private bool m_outline = false;

  [SerializeField]
  private float m_outlineAmount = 1;

  [SerializeField]
  private Color m_outlineColor = Color.black;

  /// <summary>
  /// Captured in Awake so SetColor tints relative to the authored color instead of compounding
  /// earlier tints.
  /// </summary>
  private Color m_originalColor;
  /// <summary>
  /// Character size after the font-size-64 normalization; the localized shrink always scales from
  /// this value.
  /// </summary>
  private float m_baseCharacterSize;
  private Font m_Font;

  private TextMeshOutline m_outlineComponent;

  public Effect textEffect
  {
      get { return m_textEffect; }
  }

  public Color outlineColor
  {
      get { return m_outlineColor; }
      set { m_outlineColor = value; }
  }

  public TextMesh textMesh
  {
      get { return m_TextMesh; }
  }

  public string text
  {
      get
      {
        // Fetches the mesh lazily, so the getter also works before Awake has run.
        if (null == m_TextMesh) m_TextMesh = this.GetComponent<TextMesh>();
        if (null != m_TextMesh) return m_TextMesh.text;
        return string.Empty;
      }
      set { SetText(value, string.Empty); }
  }
  
  public string m_orgText = "_INVALID";        //!< 置換されたオリジナルテキスト

  //! 原文取得
  public string orgText
  {
    get
    {
      return m_orgText;
    }
  }

  public void SetColor(Color c)
  {
      // Color multiplication is per channel, so c = (1,1,1,0.5) keeps the original hue and halves
      // its alpha.
      if (m_TextMesh) m_TextMesh.color = c * m_originalColor;
      if (m_outlineComponent) m_outlineComponent.SetColor(c * m_outlineColor);
  }

  /// <summary>
  /// Awake this instance.
  /// </summary>
  void Awake() {
    m_TextMesh = GetComponent<TextMesh>();
    if (m_TextMesh != null) {
      m_baseCharacterSize = m_TextMesh.characterSize;
      m_originalColor = m_TextMesh.color;

      //! フォントサイズ補正(fontSize=64基準のサイズにする)
      float orgSize = m_TextMesh.characterSize * ((m_TextMesh.fontSize != 0) ? m_TextMesh.fontSize : 64);
      // Keeps the rendered size fixed: fontSize 32 with characterSize 0.5 gives orgSize 16, so
      // characterSize becomes 0.25 at fontSize 64. A fontSize of 0 counts as 64.
      m_TextMesh.fontSize = 64;
      m_TextMesh.characterSize = orgSize / 64.0f;
      m_baseCharacterSize = m_TextMesh.characterSize;

      if (Singleton<GameString>.GetInstance() != null) {
        SetFont(Singleton<GameString>.GetInstance().GetFontInfomation());
      }

      if (string.IsNullOrEmpty(KeyString) == false) {
        UpdateText();
      }
    }

    // The obsolete m_outline flag still triggers creation, so scenes that only set it keep their
    // outline.
    if (m_outline || textEffect != Effect.NONE)
    {
        m_outlineComponent = gameObject.AddComponent<TextMeshOutline>();
    }
  }

  private void Start()
  {
      if (m_outlineComponent != null)
      {
          // Setup runs before text, amount and color are pushed, so the component has its owner
          // when it receives them.
          m_outlineComponent.Setup(this);

          //reflect
          SetText(text);
          m_outlineComponent.SetAmount(m_outlineAmount);
          m_outlineComponent.SetColor(m_outlineColor);
      }
  }

  /// <summary>
  /// OnEnable event.
  /// </summary>
  void OnEnable()
  {
      if (IsDynamic == false)
      {
          SetTextByKeyString(KeyString);
      }
  }

  /// <summary>
  /// 表示データの更新(キーを使用する場合に使用可能)
  /// </summary>
  public void UpdateText()
  {
      SetTextByKeyString(KeyString);
  }

  /// <summary>
  /// 指定Keyの文字列へ設定する
  /// 動的にKey変更を行う場合も使える
  /// </summary>
  /// <param name='keyString'>
  /// Key string.
  /// </param>
  public void SetTextByKeyString(string keyString)
  {
      // The serialized KeyString is tested, not the argument, so a key passed in is ignored while
      // KeyString is empty.
      if (IsDynamic == true || string.IsNullOrEmpty(KeyString))
      {
          return;
      }
      try
      {
          // 文字列が取得できたら
          if (string.IsNullOrEmpty(keyString) == false)
          {
              Debug.Log("textMesh"+GameString.GetString(keyString)+"/keyString"+keyString);
              string data;
              if (string.IsNullOrEmpty(Format) == false) {
                data = string.Format(Format, GameString.GetString(keyString));
              } else {
                data = GameString.GetString(keyString);
              }
              if (SetText(data) == false) {
                  return;
              }
              if (AdjustLocalizeSize == true) {
                  // The key must name a Message.Common_msg member; otherwise Enum.Parse throws,
                  // and the catch below logs it after the text has already been set.
                  Message.Common_msg eEnum = (Message.Common_msg)System.Enum.Parse(typeof(Message.Common_msg), keyString);
                  int length = Singleton<GameString>.I.GetBaseCommonMessageStringLength(eEnum);
                  // With a base length of 10 and 25 displayed characters, 20 < 25 gives a factor
                  // of 0.8, so characterSize becomes 0.8 × the base. Text within twice the base
                  // length keeps its current size.
                  if ((length * 2) < data.Length) {
                      float fs = (float)(length * 2) / (float)data.Length;
                      this.GetComponent<TextMesh>().characterSize = m_baseCharacterSize * fs;
                  }
              }
          }
      }
      catch (Exception e)
      {
          // The exception is reported and logged, not rethrown, so lifecycle callers such as
          // OnEnable carry on.
          ExceptionDebugger.DetectUnsupportedException(e);
          Debug.LogError(e);
      }
  }

  /// <summary>
  /// 文字列を変更する
  /// </summary>
  /// <returns>
  /// 変更実行 true
  /// </returns>
  /// <param name='value'>
  /// テキスト
  /// </param>
  /// <param name='referenceText'>
  /// 文字列被り回避のための参照テキスト
  /// </param>
  public bool SetText(string value, string referenceText = "") {
    // Unity's overloaded equality makes a destroyed component compare equal to null, so calls
    // after destruction do nothing.
    if (this == null) return false;
    
    TextMesh mesh = this.GetComponent<TextMesh>();
    tk2dTextMesh mesh_tk2d = this.GetComponent<tk2dTextMesh>();
    
    // オリジナルのテキストとして保存しておく
    if (string.IsNullOrEmpty(Format) == false) {
      m_orgText = string.Format(Format, value);
    } else {
      m_orgText = value;
    }
    
    // 表示するテキストを折り返し処理する
    if (this.GetComponent<President.UI.LineBreak>()) {
      // The unwrapped value was already saved in m_orgText above. referenceText and int.MaxValue
      // are passed through to the wrapper.
      value = this.GetComponent<President.UI.LineBreak>().GetProcessedText(value, referenceText,int.MaxValue);
    }

    // 表示文字列へ設定する
    if (mesh != null) { mesh.text = value; }
    if (mesh_tk2d != null) { mesh_tk2d.text = value; }
    
    if (m_outlineComponent)
    {
        // The non-greedy pattern strips each rich-text tag on its own, so "<color=red>A</color>"
        // becomes "A" for the outline copy.
        string outlineText = Regex.Replace(value, "<.*?>", String.Empty);
        m_outlineComponent.SetText(outlineText);
    }

    return true;
  }

  /// <summary>
  /// キーを指定して文字列を変更する
  /// </summary>
  /// <param name='key'>
  /// 変更するキー
  /// </param>
  public void SetKey(Message.Common_msg key) {
    SetText( GameString.GetString(key) );
  }
  
  /// <summary>
  /// OnDrawGizmos event.
  /// </summary>
  void OnDrawGizmos() {
    //! ゲームプレイ時には実行しない
    if (Application.isPlaying == true) {
      return;
    }
    
    // Previews key text in the editor only when a GameString instance exists to resolve it.
    if ((IsDynamic == false) && (Singleton<GameString>.I != null) && (string.IsNullOrEmpty(KeyString) == false)) {
      SetText(GameString.GetString(KeyString));
    } else if (IsDynamic == true) {
      SetText(text);
    }
  }
  
  /// <summary>
  /// テキストのフォントを更新する
  /// </summary>
  /// <param name='fi'>
  /// Fi.
  /// </param>
  public void SetFont(GameString.FontInfo fi) {
    if (fi == null) return;

    m_TextMesh.font = m_Font = fi.FontFile;     // TextMesh側
    
    // A line spacing of 0 on the mesh is left as is; only nonzero spacing takes the font's value.
    if (m_TextMesh.lineSpacing != 0) {
      m_TextMesh.lineSpacing = fi.LineSpace;
    }

	renderer.sharedMaterial = Singleton<GameString>.GetInstance().DefaultMaterial;

    Font.FontTextureRebuildCallback f = new Font.FontTextureRebuildCallback(CallBack);
    // Delegates with the same target and method compare equal, so removing first leaves one
    // subscription however often SetFont runs.
    m_Font.textureRebuildCallback -= f;
    m_Font.textureRebuildCallback += f;

  }

  private void OnDestroy()
  {
    if (m_Font != null) {
      // Unsubscribes so a later font rebuild does not call UpdateText on a destroyed helper.
      m_Font.textureRebuildCallback -= new Font.FontTextureRebuildCallback(CallBack);
    }
  }

  /// <summary>
  /// コールバック
  /// </summary>
  void CallBack() {
    // 再構築後に自動で文字を更新する(フォントに存在しない文字があるとコールバックリクエストされるので、
    // その時にまた再度リビルドを要求する)
    UpdateText();
  }
}
