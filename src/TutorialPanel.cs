/*
 * A panel whose Close method hides it through Panel's Hide.
 */
using UnityEngine;

public class TutorialPanel : Panel 
{
    void Close()
    {
       Hide(); 
    }
}
