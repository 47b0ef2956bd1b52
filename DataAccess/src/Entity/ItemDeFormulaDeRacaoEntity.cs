/*
 * Maps a row of the ItemDeFormulaDeRacao table, holding IdFormulaDeRacao, IdProduto, Quantidade
 * and Tolerancia, as a LINQ to SQL entity whose setters call SendMessages only when a value
 * changes. BOChanged can be subscribed to another object's PropertyChanged event so that this item
 * copies that object's IdFormulaDeRacao.
 */
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.Reflection;

namespace DataAccess.Entity
{
    [Table(Name = "ItemDeFormulaDeRacao")]
    public class ItemDeFormulaDeRacaoEntity : Domain.entity.BasicEntity
    {
        private int _Id;

        private byte[] _TimeStamp;

        private int _IdFormulaDeRacao;

        private int _IdProduto;

        private decimal _Quantidade;

        private decimal _Tolerancia;

        /// <summary>
        /// The database generates this key on insert, and LINQ to SQL reads it back into the
        /// entity.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if ((_Id != value))
                {
                    _Id = value;
                    SendMessages("Id");
                }
            }
        }

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return _TimeStamp;
            }
            set
            {
                if ((_TimeStamp != value))
                {
                    _TimeStamp = value;
                    SendMessages("TimeStamp");
                }
            }
        }

        [Column]
        public int IdFormulaDeRacao
        {
            get
            {
                return _IdFormulaDeRacao;
            }
            set
            {
                if ((_IdFormulaDeRacao != value))
                {
                    _IdFormulaDeRacao = value;
                    SendMessages("IdFormulaDeRacao");
                }
            }
        }

        [Column]
        public int IdProduto
        {
            get
            {
                return _IdProduto;
            }
            set
            {
                if ((_IdProduto != value))
                {
                    _IdProduto = value;
                    SendMessages("IdProduto");
                }
            }
        }

        [Column]
        public decimal Quantidade
        {
            get
            {
                return _Quantidade;
            }
            set
            {
                // Decimal equality ignores scale: with 3.5 stored, assigning 3.50 compares equal,
                // so the field keeps 3.5 and no message is sent.
                if ((_Quantidade != value))
                {
                    _Quantidade = value;
                    SendMessages("Quantidade");
                }
            }
        }

        [Column]
        public decimal Tolerancia
        {
            get
            {
                return _Tolerancia;
            }
            set
            {
                if ((_Tolerancia != value))
                {
                    _Tolerancia = value;
                    SendMessages("Tolerancia");
                }
            }
        }

        /// <summary>
        /// Reacts only to the name IdFormulaDeRacao: the sender's property of that name is read by
        /// reflection and assigned through the setter. Example: sender holds 8 and this item 0, so
        /// the item becomes 8 and SendMessages runs.
        /// </summary>
        public void BOChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IdFormulaDeRacao") return;
            try
            {
                // Errors from a missing property, a null value or a non-int value are swallowed,
                // so the item keeps its previous IdFormulaDeRacao.
                IdFormulaDeRacao = (int)sender.GetType().GetProperty("IdFormulaDeRacao").GetValue(sender, null);
            }
            catch
            { }
        }
    }
}
