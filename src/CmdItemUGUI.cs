/*
 * Stores layout data for a command button item that is set in the inspector: two type codes, a
 * default size, a number offset, sizes and offsets for two inner elements, value segment widths
 * and a head size. The m_ fields are exposed only through read-only properties, so other code can
 * read them but not change them. The public width and head fields can be written directly.
 */
using UnityEngine;

public class CmdItemUGUI : SButtonUGUI
{
    [SerializeField] private uint m_UIType;
    [SerializeField] private uint m_InnerType;

    [SerializeField] private Vector2 m_DefualtWH;
    [SerializeField] private Vector2 m_CmdNumOffSet;

    [SerializeField] private Vector2 m_Inner1WH;
    [SerializeField] private Vector2 m_Inner2WH;

    [SerializeField] private Vector2 m_Inner1OffSet;
    [SerializeField] private Vector2 m_Inner2OffSet;

    [SerializeField]
    public int ValueCmdLeftWidth;

    [SerializeField]
    public int ValueCmdRigthWidth;

    [SerializeField]
    public int ValueCmdMidWidth;

    [SerializeField]
    public Vector2 HeadWh;

    public Vector2 DefualtWH
    {
        get { return m_DefualtWH; }
    }

    public Vector2 CmdNumOffSet
    {
        get { return m_CmdNumOffSet; }
    }

    public Vector2 Inner1WH
    {
        get { return m_Inner1WH; }
    }
        
    public Vector2 Inner2WH
    {
        get { return m_Inner2WH; }
    }

    public uint CmdUIType
    {
        get { return m_UIType; }
    }

    public uint CmdInnerType
    {
        get { return m_InnerType; }
    }

    public Vector2 Inner1OffSet
    {
        get { return m_Inner1OffSet; }
    }

    public Vector2 Inner2OffSet
    {
        get { return m_Inner2OffSet; }
    }
 
}
