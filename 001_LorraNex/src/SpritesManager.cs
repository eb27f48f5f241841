/*
 * Builds a name-to-sprite lookup from the SpriteAtlas assets set in the inspector and exposes it
 * through a static instance. Awake registers the instance, fills the dictionary and keeps the
 * object across scene loads, so lookups work only after this Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class SpritesManager : MonoBehaviour
{
    public SpriteAtlas[] atlaseArray;

    Dictionary<string, Sprite> m_spritesDic = new Dictionary<string, Sprite>();

    static SpritesManager m_mgr;

    public static SpritesManager Instance
    {
        get
        {
            return m_mgr;
        }
    }

    private void Awake()
    {
        // A later SpritesManager's Awake overwrites this reference.
        m_mgr = this;
        Init();
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        Debug.Log("精灵管理器初始化完毕");
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        for(int ii =0; ii < atlaseArray.Length; ii++)
        {
            if(atlaseArray[ii] == null)
            {
                continue;
            }

            AddSprite(atlaseArray[ii]);
        }
    }

    void AddSprite(SpriteAtlas atlas)
    {
        Sprite[] sps = new Sprite[atlas.spriteCount];
        // GetSprites returns copies whose names end in "(Clone)", which AddSpriteInDic strips.
        atlas.GetSprites(sps);

        for(int ii = 0; ii < sps.Length; ii++)
        {
            if(sps[ii] == null)
            {
                continue;
            }

            AddSpriteInDic(sps[ii].name, sps[ii]);
            
        }
    }

    void AddSpriteInDic(string spritName, Sprite sp)
    {
        int nameIndex = spritName.IndexOf("(Clone)");
        // The name is cut at the first "(Clone)", so "icon(Clone)" becomes "icon"; a name that
        // starts with "(Clone)" gives index 0 and is kept whole.
        if(nameIndex > 0)
        {
            spritName = spritName.Substring(0, nameIndex);
        }
        // On a duplicate name the first sprite stays and the later one is dropped with an error
        // log.
        if(m_spritesDic.ContainsKey(spritName))
        {
            Debug.LogError("精灵名有重复");
            return;
        }
        m_spritesDic.Add(spritName, sp);
    }

    public Sprite GetSprite(string spriteName)
    {
        // Null, empty and unknown names all return null rather than throwing.
        if(spriteName == null)
        {
            return null;
        }

        if(spriteName == string.Empty)
        {
            return null;
        }

        if(m_spritesDic.ContainsKey(spriteName))
        {
            return m_spritesDic[spriteName];
        }

        return null;
    }

    public static Sprite GetSprite_Static(string spriteName)
    {
        // This throws a NullReferenceException if no instance has run Awake yet.
        return Instance.GetSprite(spriteName);
    }
}
