/*
 * Extends Hashtable so a parsed XML tree can be read by a path of segments separated by '>'.
 * GetNodeList, GetNode and GetValue all walk the same path and cast the result, giving null when
 * its type does not match.
 */
using System.Collections;

public class XMLNode : Hashtable
{
    //Path - "SaveData>Saves>0" и т.д.

    //Получить список узлов, узел и строчное значение по пути
    public XMLNodeList GetNodeList(string path)
    {
        return GetObject(path) as XMLNodeList;
    }

    public XMLNode GetNode(string path)
    {
        return GetObject(path) as XMLNode;
    }

    public string GetValue(string path)
    {
        return GetObject(path) as string;
    }

    //Получить значение по пути
    private object GetObject(string path)
    {
        string[] _route = path.Split(new char[] { '>'});

        XMLNode _node = this;
        XMLNodeList _list = null;

        bool _searchinglist = false;

        for (int i = 0; i < _route.Length; i++)
        {
            object _obj;

            // A segment that follows a list is parsed as an index. A non-numeric segment throws,
            // and so does an index out of range.
            if (_searchinglist)
            {
                _node = (XMLNode)_list[int.Parse(_route[i])];
                _obj = _node;
                _searchinglist = false;
            }
            else
            {
                // A key whose value is not a list ends the walk at once, so nodes are only entered
                // through list indexes. Example: "a>0>b" indexes list "a", then returns b from
                // item 0.
                _obj = _node[_route[i]];

                if (_obj is ArrayList)
                {//arraylist
                    _list = (XMLNodeList)_obj;
                    _searchinglist = true;
                    continue;
                }
                else
                {
                    return _obj;
                }
            }
            
        }

        if (_searchinglist)
        {
            return _list;
        }
        
        return _node;
    }
}
