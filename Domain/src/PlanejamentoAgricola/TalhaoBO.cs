/*
 * Models a farm plot (talhao): code, name, usable area, clay content, farm id and year id, with Id
 * and TimeStamp overridden so they also report changes. Each setter stores a new value and reports
 * the property name to AdicionaPropriedadeModificada only when the value differs. Codigo and Nome
 * also report the derived CodigoENome. The farm is loaded lazily through repositorio and cached
 * until IdFazenda changes.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Domain.PlanejamentoAgricola
{
    public class TalhaoBO : BasicBO
    {
        /// <summary>
        /// Cache behind Fazenda; null means the farm is not loaded yet.
        /// </summary>
        FazendaBO fazenda;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;
        public override int Id
        {
            get { return id; }
            set
            {
                if (id == value)
                    return;
                id = value;
                this.AdicionaPropriedadeModificada(PropertyNames.Id);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] timeStamp;
        public override byte[] TimeStamp
        {
            get { return timeStamp; }
            set
            {
                // Object.Equals on arrays compares references, so a new array with the same bytes
                // still counts as a change. Two nulls are equal.
                if (Object.Equals(timeStamp, value))
                    return;
                timeStamp = value;
                this.AdicionaPropriedadeModificada(PropertyNames.TimeStamp);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idAnoAgricola;
        public int IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                // Unlike IdFazenda, there is no cached object to clear here, so only the id is
                // reported.
                if (idAnoAgricola == value)
                    return;
                idAnoAgricola = value;
                this.AdicionaPropriedadeModificada(PropertyNames.IdAnoAgricola);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idFazenda;
        public int IdFazenda
        {
            get { return idFazenda; }
            set
            {
                if (idFazenda == value)
                    return;
                idFazenda = value;
                fazenda = null;
                this.AdicionaPropriedadeModificada(PropertyNames.Fazenda);
                this.AdicionaPropriedadeModificada(PropertyNames.IdFazenda);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codigo;
        public string Codigo
        {
            get { return codigo; }
            set
            {
                // Ordinal comparison, so a change of letter case alone is stored and reported.
                // CodigoENome is reported too because it is built from this value.
                if (String.Equals(codigo, value, StringComparison.Ordinal))
                    return;
                codigo = value;
                this.AdicionaPropriedadeModificada(PropertyNames.CodigoENome);
                this.AdicionaPropriedadeModificada(PropertyNames.Codigo);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nome;
        public string Nome
        {
            get { return nome; }
            set
            {
                if (String.Equals(nome, value, StringComparison.Ordinal))
                    return;
                nome = value;
                this.AdicionaPropriedadeModificada(PropertyNames.CodigoENome);
                this.AdicionaPropriedadeModificada(PropertyNames.Nome);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal areaUtil;
        public decimal AreaUtil
        {
            get { return areaUtil; }
            set
            {
                if (areaUtil == value)
                    return;
                areaUtil = value;
                this.AdicionaPropriedadeModificada(PropertyNames.AreaUtil);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? teorDeArgila;
        public int? TeorDeArgila
        {
            get { return teorDeArgila; }
            set
            {
                if (teorDeArgila == value)
                    return;
                teorDeArgila = value;
                this.AdicionaPropriedadeModificada(PropertyNames.TeorDeArgila);
            }
        }

        /// <summary>
        /// Loaded once and cached. Setting IdFazenda to a new value clears this cache, so the
        /// farm for the new id is loaded on the next read.
        /// </summary>
        public FazendaBO Fazenda
        {
            get
            {
                if (fazenda != null)
                    return fazenda;
                try
                {
                    // A null result makes the next line throw. That failure, or any lookup
                    // failure, surfaces as "Fazenda não encontrada!" without the original
                    // exception, and the cache stays empty so a later read retries.
                    fazenda = this.repositorio.Fazendas.ConsultaFazenda(this.IdFazenda);
                    fazenda.Repositorio = this.repositorio;
                    return fazenda;
                }
                catch (Exception)
                {
                    throw new Exception("Fazenda não encontrada!");
                }
            }
        }
        public string CodigoENome
        {
            get
            {
                // A blank code returns empty even when a name exists. A blank name returns the
                // code as stored.
                if (string.IsNullOrWhiteSpace(this.Codigo))
                    return string.Empty;
                if (string.IsNullOrWhiteSpace(this.Nome))
                    return this.Codigo;
                // The containment test uses trimmed, upper-cased copies, but the result uses the
                // stored values. Code "T01" with name "t01 Norte" returns "t01 Norte" unchanged,
                // while name "Norte" returns "T01 Norte".
                return this.Nome.Trim().ToUpper().Contains(this.Codigo.Trim().ToUpper()) ? this.Nome : this.Codigo + " " + this.Nome;
            }
        }
    }
}
