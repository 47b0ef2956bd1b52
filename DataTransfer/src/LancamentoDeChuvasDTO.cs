/*
 * Carries one dated entry for a farm, by IdFazenda and NomeDaFazenda, with a list of Item
 * readings, each tied to an IdPluviometro. Setters store a value only when it differs, then call
 * OnPropertyChanged with the property's name; the nested Item does the same and is serialized
 * under short data-member names. Valida should run once Itens is filled, since it walks every item
 * and reports all out-of-range readings in a single exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class LancamentoDeChuvasDTO : DTOBase
    {
        DateTime data;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idFazenda;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        System.Collections.Generic.List<Item> itens;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string nomeDaFazenda;

        public DateTime Data
        {
            get
            {
                return this.data;
            }
            set
            {
                if ((System.DateTime.Equals(this.data, value) != true))
                {
                    // Relabels Kind as Utc without shifting the clock time; the equality check
                    // above ignores Kind, so a Kind-only change is not stored.
                    this.data = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    this.OnPropertyChanged("Data");
                }
            }
        }

        public int IdFazenda
        {
            get
            {
                return this.idFazenda;
            }
            set
            {
                if ((this.idFazenda != value))
                {
                    this.idFazenda = value;
                    this.OnPropertyChanged("IdFazenda");
                }
            }
        }

        public System.Collections.Generic.List<LancamentoDeChuvasDTO.Item> Itens
        {
            get
            {
                return this.itens;
            }
            set
            {
                // Reference check: mutating the current list or reassigning the same instance
                // raises no notification.
                if ((object.Equals(this.itens, value) != true))
                {
                    this.itens = value;
                    this.OnPropertyChanged("Itens");
                }
            }
        }

        public string NomeDaFazenda
        {
            get
            {
                return this.nomeDaFazenda;
            }
            set
            {
                if ((global::System.String.Equals(this.nomeDaFazenda, value, global::System.StringComparison.Ordinal) != true))
                {
                    this.nomeDaFazenda = value;
                    this.OnPropertyChanged("NomeDaFazenda");
                }
            }
        }

        /// <summary>
        /// Checks the whole list before failing, so one exception names every bad reading, one line
        /// each. A null Itens throws NullReferenceException from the foreach; an empty list passes.
        /// </summary>
        public void Valida()
        {
            StringBuilder s = new StringBuilder();
            foreach (var item in Itens)
            {
                // Bounds are inclusive: 0 and 300 pass, -1 and 301 fail. A null Valor passes,
                // because lifted comparisons with null are false on both sides.
                if (item.Valor < 0 || item.Valor > 300)
                {
                    // A null NomeDoPluviometro formats as an empty string, leaving the reading
                    // unnamed in the message.
                    s.AppendLine(string.Format("Valor fora de faixa para o pluviômetro {0}!", item.NomeDoPluviometro));
                }
            }
            if (s.Length > 0)
            {
                // A plain Exception, so callers cannot catch it by a narrower type; its message is
                // the joined lines, ending with a newline.
                throw new Exception(s.ToString());
            }
        }

        /// <summary>
        /// Unlike the depreciation Item, this one derives from DTOBase and notifies on each
        /// property change.
        /// </summary>
        [global::System.Runtime.Serialization.DataContractAttribute(Name="DC144", Namespace="")]
        public class Item : DTOBase
        {

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int id;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            byte[] timeStamp;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            int idPluviometro;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            System.Nullable<int> valor;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string nomeDoPluviometro;

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="A", EmitDefaultValue=false)]
            public int Id
            {
                get
                {
                    return this.id;
                }
                set
                {
                    if ((this.id != value))
                    {
                        this.id = value;
                        this.OnPropertyChanged("Id");
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="B", EmitDefaultValue=false)]
            public byte[] TimeStamp
            {
                get
                {
                    return this.timeStamp;
                }
                set
                {
                    // object.Equals on arrays compares references, so a new array with identical
                    // bytes still counts as a change and is notified.
                    if ((object.Equals(this.timeStamp, value) != true))
                    {
                        this.timeStamp = value;
                        this.OnPropertyChanged("TimeStamp");
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="C", EmitDefaultValue=false)]
            public int IdPluviometro
            {
                get
                {
                    return this.idPluviometro;
                }
                set
                {
                    if ((this.idPluviometro != value))
                    {
                        this.idPluviometro = value;
                        this.OnPropertyChanged("IdPluviometro");
                    }
                }
            }

            /// <summary>
            /// EmitDefaultValue false omits a null Valor from the output, and it deserializes back
            /// as null, which Valida accepts.
            /// </summary>
            [global::System.Runtime.Serialization.DataMemberAttribute(Name="D", EmitDefaultValue=false)]
            public System.Nullable<int> Valor
            {
                get
                {
                    return this.valor;
                }
                set
                {
                    if ((global::System.Nullable.Equals(this.valor, value) != true))
                    {
                        this.valor = value;
                        this.OnPropertyChanged("Valor");
                    }
                }
            }

            [global::System.Runtime.Serialization.DataMemberAttribute(Name="F", EmitDefaultValue=false)]
            public string NomeDoPluviometro
            {
                get
                {
                    return this.nomeDoPluviometro;
                }
                set
                {
                    if ((global::System.String.Equals(this.nomeDoPluviometro, value, global::System.StringComparison.Ordinal) != true))
                    {
                        this.nomeDoPluviometro = value;
                        this.OnPropertyChanged("NomeDoPluviometro");
                    }
                }
            }
        }
    }
}
