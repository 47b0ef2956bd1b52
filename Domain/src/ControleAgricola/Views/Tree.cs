using System.Collections.Generic;

namespace Domain.ControleAgricola.Views
{
    /// <summary>
    /// One node of a tree shown to the user (the crops of an agricultural year under their farms
    /// and fields): its id, its text and the nodes under it.
    /// </summary>
    public class Tree
    {
        public int Id { get; set; }

        public string Texto { get; set; }

        public List<Tree> Nodes { get; set; }

        public Tree()
        {
            this.Nodes = new List<Tree>();
        }

        public Tree(int id, string texto) : this()
        {
            this.Id = id;
            this.Texto = texto;
        }
    }
}
