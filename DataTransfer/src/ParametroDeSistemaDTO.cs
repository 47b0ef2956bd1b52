/*
 * Holds one system parameter: an Id, a TimeStamp byte array, a Nome, a Descricao, a Protegido flag
 * and a raw string Valor. The ValorAs* properties reinterpret Valor on demand as int, nullable
 * int, decimal, date, nullable date, bool or int list. Each setter stores and notifies only on
 * change, and changing Valor also notifies every derived view, since their results depend on it.
 * Copia transfers all six stored properties through those setters, and Clona uses it to produce a
 * new instance that still shares the TimeStamp array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class ParametroDeSistemaDTO : DTOBase
    {
        public int Id
        {
            get { return id; }
            set
            {
                if (id == value) return;
                id = value;
                NotificarModificacaoDaPropriedade(PropertyNames.Id);
            }
        }

        public byte[] TimeStamp
        {
            get { return timeStamp; }
            set
            {
                // object.Equals on arrays compares references, not contents, so assigning a new
                // array with identical bytes counts as a change: it stores the new array and
                // notifies.
                if (Equals(timeStamp, value)) return;
                timeStamp = value;
                NotificarModificacaoDaPropriedade(PropertyNames.TimeStamp);
            }
        }

        public string Nome
        {
            get { return nome; }
            set
            {
                if (Equals(nome, value)) return;
                nome = value;
                NotificarModificacaoDaPropriedade(PropertyNames.Nome);
            }
        }

        public string Valor
        {
            get { return valor; }
            set
            {
                if (Equals(valor, value)) return;
                valor = value;
                // Each ValorAs* property is computed from Valor, so all seven are announced as
                // changed along with Valor itself, with Valor announced last. Any further derived
                // view must be added here, or listeners keep stale values.
                NotificarModificacaoDaPropriedade(PropertyNames.ValorAsInt);
                NotificarModificacaoDaPropriedade(PropertyNames.ValorAsNulableInt);
                NotificarModificacaoDaPropriedade(PropertyNames.ValorAsDecimal);
                NotificarModificacaoDaPropriedade(PropertyNames.ValorAsDateTime);
                NotificarModificacaoDaPropriedade(PropertyNames.ValorAsNullableDateTime);
                NotificarModificacaoDaPropriedade(PropertyNames.ValorAsBool);
                NotificarModificacaoDaPropriedade(PropertyNames.ValorAsIntList);
                NotificarModificacaoDaPropriedade(PropertyNames.Valor);
            }
        }

        public string Descricao
        {
            get { return descricao; }
            set
            {
                if (Equals(descricao, value)) return;
                descricao = value;
                NotificarModificacaoDaPropriedade(PropertyNames.Descricao);
            }
        }

        public bool Protegido
        {
            get { return protegido; }
            set
            {
                if (protegido == value) return;
                protegido = value;
                NotificarModificacaoDaPropriedade(PropertyNames.Protegido);
            }
        }

        /// <summary>
        /// These are recomputed from Valor on every read, with no caching. What they return for
        /// null or unparsable text is decided by the MyInteger, MyDecimal and MyDate helpers.
        /// </summary>
        public int ValorAsInt { get { return MyInteger.ToInt(Valor); } }
        public int? ValorAsNulableInt { get { return MyInteger.ToNulableInt(Valor); } }
        public decimal ValorAsDecimal { get { return MyDecimal.ToDecimal(Valor); } }
        public DateTime ValorAsDateTime { get { return MyDate.ToDateTime(Valor); } }
        public DateTime? ValorAsNullableDateTime { get { return MyDate.FromString(Valor); } }

        /// <summary>
        /// Only "1", "S" and "SIM" give true, after trimming and upper-casing; for example " sim "
        /// becomes "SIM" and returns true. Everything else gives false, including null, blank, "0",
        /// "N", "NAO", "NÃO" and unrecognised text such as "true" or "2".
        /// </summary>
        public bool ValorAsBool
        {
            get
            {
                if (Valor == null)
                    return false;
                // Upper-casing lets lower-case input such as "s" or "não" match the capitalised
                // literals below.
                string valorTrim = Valor.Trim().ToUpper();
                if (valorTrim.Length == 0)
                    return false;
                if (valorTrim == "0")
                    return false;
                else if (valorTrim == "1")
                    return true;
                else if (valorTrim == "NÃO" || valorTrim == "NAO" || valorTrim == "N")
                    return false;
                else if (valorTrim == "SIM" || valorTrim == "S")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Marked to be left out of data-contract serialization, and rebuilt from Valor by
        /// StringExtension.ToIntList on each read. Editing the returned list does not change Valor.
        /// </summary>
        [IgnoreDataMember]
        public List<int> ValorAsIntList { get { return StringExtension.ToIntList(Valor); } }

        /// <summary>
        /// Copies from parametro1 into parametro2 through the setters, so parametro2 notifies only
        /// for differing values. TimeStamp is assigned by reference, leaving both objects pointing
        /// at the same byte array. Both arguments must be non-null.
        /// </summary>
        public static void Copia(ParametroDeSistemaDTO parametro1, ParametroDeSistemaDTO parametro2)
        {
            parametro2.Descricao = parametro1.Descricao;
            parametro2.Id = parametro1.Id;
            parametro2.Nome = parametro1.Nome;
            parametro2.Protegido = parametro1.Protegido;
            parametro2.TimeStamp = parametro1.TimeStamp;
            parametro2.Valor = parametro1.Valor;
        }

        /// <summary>
        /// Because Copia shares the TimeStamp array, changing its bytes through the clone also
        /// changes them in the original.
        /// </summary>
        public ParametroDeSistemaDTO Clona()
        {
            ParametroDeSistemaDTO parametroClonado = new ParametroDeSistemaDTO();
            Copia(this, parametroClonado);
            return parametroClonado;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string descricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool protegido;
    }
}
