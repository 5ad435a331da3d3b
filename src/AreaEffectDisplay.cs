/*
 * Shows one labelled effect value with its matching icon, and cycles through the effects once per
 * second when there is more than one. Show stores the parallel type and value lists and restarts
 * at index 0. ShowEffect then renders the current index. m_icons is indexed by the integer value
 * of Type.
 */
#region

using System.Collections;
using System.Collections.Generic;
using President;
using UnityEngine;

#endregion

using President.Models.Defs;

public class AreaEffectDisplay : MonoBehaviour
{
    public enum Type
    {
        PEOPLE_UP, PEOPLE_DOWN, COIN, SUPPORT_PEOPLE, ELECTRICITY, WATER, ITEM
    }

    [SerializeField]
    protected GameObject[] m_icons;

    [SerializeField]
    protected tk2dTextMesh m_label;

    private List<Type> m_types;

    private List<int> m_values;

    private int m_index;

    private ItemDef m_item;

    public void Show(List<Type> type, List<int> val, ItemDef def)
    {
        // Stops any earlier cycle, so a previous coroutine cannot keep advancing the shared index.
        StopAllCoroutines();
        m_types = type;
        m_values = val;
        m_index = 0;
        m_item = def;
        ShowEffect();

        if (type.Count > 1)
        {
            StartCoroutine(EffectUpdate());
        }
    }

    public IEnumerator EffectUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Wraps around: with three types the index runs 0, 1, 2, 0.
            m_index = (m_index + 1) % m_types.Count;
            ShowEffect();
        }
    }

    public void ShowEffect()
    {
        var val = m_values[m_index];
        var type = m_types[m_index];

        // Zero counts as negative for the background but as positive for the text. A value of 0
        // gives the red background with green "+0".
        Color backColor = val <= 0 ? new Color(0.6745098f, 0, 0, 0) : new Color(0, 0.22745098f, 0, 0);
        m_label.renderer.material.color = backColor;
        m_label.text = val.ToString("+0;-0");
        m_label.color = val >= 0 ? Color.green : Color.red;

        switch (type)
        {
            case Type.COIN:
            case Type.WATER:
            case Type.ELECTRICITY:
                // Only these three types show a percentage; for example, 5 becomes "+5%".
                m_label.text += "%";
                break;
        }

        for (int i = 0; i < m_icons.Length; i++)
        {
            m_icons[i].SetActive(i == (int)type);
        }

        if (type == Type.ITEM)
        {
            var sprite = m_icons[(int)type].GetComponentInChildren<tk2dSprite>();
            sprite.SetSprite(m_item.icon, false, 0f, false);
        }
    }
}
