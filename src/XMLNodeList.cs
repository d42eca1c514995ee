using System.Collections;

public class XMLNodeList : ArrayList
{
    //Извлекает последний элимент с удалением его из списка
    public XMLNode Pop()
    {
        // Throws on an empty list.
        XMLNode _node = (XMLNode)this[this.Count - 1];
        this.Remove(_node);

        return _node;
    }

    //Добавить элимент в конец
    public int Push(XMLNode item)
    {
        // Returns the new count, one more than the index Add reports.
        this.Add(item);
        return this.Count;
    }
}
