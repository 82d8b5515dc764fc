/*
 * Stores frame sprites in order; SearchSprite returns the frame at an index, or null if the list
 * is null or too short.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteFrame : MonoBehaviour {
    //记录每帧小图片
    public List<Sprite> m_SpriteFrame;

    void Start () {}

    void Update () {}

    public Sprite SearchSprite (int num) {
      if(m_SpriteFrame == null || m_SpriteFrame.Count <= num)
      {
        return null;
      }
      return m_SpriteFrame[num];
    }
}
