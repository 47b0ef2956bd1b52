/*
 * Holds a tree of id/text nodes. Callers build it from RootNode downward with Node.Add. RootNode
 * notifies only when a different node instance is assigned.
 */
using System.Collections.Generic;
using System.Diagnostics;
namespace DataTransfer.DTO
{
  public class CustosDeArmazenagemTree : DTOBase
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CustosDeArmazenagemTree.Node rootNode;

    public DataTransfer.DTO.CustosDeArmazenagemTree.Node RootNode
    {
      get
      {
        return this.rootNode;
      }
      set
      {
        if (object.Equals(this.rootNode, value))
          return;
        this.rootNode = value;
        this.OnPropertyChanged(PropertyChangedEventArgsCache.RootNode);
      }
    }

    public class Node
    {
      public int Id { get; set; }

      public string Texto { get; set; }

      public List<CustosDeArmazenagemTree.Node> Nodes { get; set; }

      /// <summary>
      /// This constructor leaves Nodes null. Nodes must be assigned before calling Add on such a
      /// node, or Add throws a NullReferenceException.
      /// </summary>
      public Node()
      {
      }

      public Node(int id, string texto)
      {
        this.Id = id;
        this.Texto = texto;
        this.Nodes = new List<CustosDeArmazenagemTree.Node>();
      }

      /// <summary>
      /// Add returns the new child so callers can add deeper levels directly. Children keep their
      /// insertion order.
      /// </summary>
      public CustosDeArmazenagemTree.Node Add(int id, string texto)
      {
        CustosDeArmazenagemTree.Node node = new CustosDeArmazenagemTree.Node(id, texto);
        this.Nodes.Add(node);
        return node;
      }
    }
  }
}
