/*
 * Holds the nested child records of an outgoing invoice: packing volumes, events, referenced notes
 * and the crops each item came from. Every property setter returns early when the new value equals
 * the stored one, so listeners get a notice only for a real change. Each type has a handler meant
 * for a parent's PropertyChanged event that copies the parent's Id into its own foreign key and
 * the parent's Repositorio into its own repositorio field. A child only picks up an Id or
 * Repositorio set on its parent after that handler has been attached. LavouraDeOrigem also uses
 * that repositorio to load its crop lazily.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Domain.Financeiro;
using Constants;
using Domain.PlanejamentoAgricola;
using System.Data.Linq;
using Infra;
using System.Runtime.CompilerServices;

namespace Domain.Vendas
{
    public partial class NotaFiscalDeSaidaBO: BasicBO
    {
        public partial class Volume : BasicBO
        {
            public string Especie
            {
                get
                {
                    return especie;
                }
                set
                {
                    // string.Equals compares ordinally, so changing only the case ("Caixa" to
                    // "CAIXA") counts as a change, and null and "" count as different values.
                    if (string.Equals(especie, value))
                        return;
                    especie = value;
                    NotifyPropertyChanged(PropertyNames.Especie);
                }
            }
            public decimal? PesoBruto
            {
                get
                {
                    return pesoBruto;
                }
                set
                {
                    // Nullable.Equals treats null to null as no change and null to 0 as a change.
                    // Decimal equality ignores scale, so setting 1.00 over 1.0 neither stores nor
                    // notifies, and the old scale stays.
                    if (Nullable.Equals(pesoBruto, value))
                        return;
                    pesoBruto = value;
                    NotifyPropertyChanged(PropertyNames.PesoBruto);
                }
            }
            public decimal? PesoLiquido
            {
                get
                {
                    return pesoLiquido;
                }
                set
                {
                    if (Nullable.Equals(pesoLiquido, value))
                        return;
                    pesoLiquido = value;
                    NotifyPropertyChanged(PropertyNames.PesoLiquido);
                }
            }
            /// <summary>
            /// Expects the sender to be the parent note. Property names other than "Id" and
            /// "Repositorio" are ignored.
            /// </summary>
            public void NotaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch(e.PropertyName)
                {
                    // Goes through the IdNota setter, so this record raises its own IdNota notice
                    // only when the parent's id really differs from the stored one.
                    case "Id": IdNota = (sender as NotaFiscalDeSaidaBO).Id; break;
                    // Writes the field directly, so changing the repository raises no notice on
                    // this record.
                    case "Repositorio": this.repositorio = (sender as NotaFiscalDeSaidaBO).Repositorio; break;
                }
            }
        }
        /// <summary>
        /// Records one event on the note: its situation code, type, name, protocol number,
        /// timestamp and XML content.
        /// </summary>
        public class Evento : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idNota;
            public int IdNota
            {

                get
                {
                    return this.idNota;
                }
                set
                {
                    if (this.idNota == value)
                        return;
                    this.idNota = value;
                    this.NotifyPropertyChanged(PropertyNames.IdNota);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string codigoSituacao;
            public string CodigoSituacao
            {

                get
                {
                    return this.codigoSituacao;
                }
                set
                {
                    if (String.Equals(this.codigoSituacao, value))
                        return;
                    this.codigoSituacao = value;
                    this.NotifyPropertyChanged(PropertyNames.CodigoSituacao);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string tipoDeEvento;
            public string TipoDeEvento
            {

                get
                {
                    return this.tipoDeEvento;
                }
                set
                {
                    if (String.Equals(this.tipoDeEvento, value))
                        return;
                    this.tipoDeEvento = value;
                    this.NotifyPropertyChanged(PropertyNames.TipoDeEvento);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string nomeEvento;
            public string NomeEvento
            {

                get
                {
                    return this.nomeEvento;
                }
                set
                {
                    if (String.Equals(this.nomeEvento, value))
                        return;
                    this.nomeEvento = value;
                    this.NotifyPropertyChanged(PropertyNames.NomeEvento);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string numeroProtocolo;
            public string NumeroProtocolo
            {

                get
                {
                    return this.numeroProtocolo;
                }
                set
                {
                    if (String.Equals(this.numeroProtocolo, value))
                        return;
                    this.numeroProtocolo = value;
                    this.NotifyPropertyChanged(PropertyNames.NumeroProtocolo);
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime dataEHora;
            public DateTime DataEHora
            {

                get
                {
                    return this.dataEHora;
                }
                set
                {
                    // DateTime equality compares ticks only and ignores Kind, so setting the same
                    // instant with a different Kind is dropped and the stored Kind stays.
                    if (DateTime.Equals(this.dataEHora, value))
                        return;
                    this.dataEHora = value;
                    this.NotifyPropertyChanged(PropertyNames.DataEHora);
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string arquivoXml;
            public string ArquivoXml
            {

                get
                {
                    return this.arquivoXml;
                }
                set
                {
                    if (String.Equals(this.arquivoXml, value))
                        return;
                    this.arquivoXml = value;
                    this.NotifyPropertyChanged(PropertyNames.ArquivoXml);
                }
            }

            /// <summary>
            /// Works like Volume.NotaChanged: the parent note's Id goes into IdNota, and its
            /// Repositorio goes into the field without a notice.
            /// </summary>
            public void NotaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id": IdNota = (sender as NotaFiscalDeSaidaBO).Id; break;
                    case "Repositorio": this.repositorio = (sender as NotaFiscalDeSaidaBO).Repositorio; break;
                }
            }
        }
        /// <summary>
        /// Links this note to another note, identified by ChaveDeAcesso.
        /// </summary>
        public class NotaReferenciada : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idNota;
            public int IdNota
            {
                get
                {
                    return idNota;
                }
                set
                {
                    if (this.idNota == value)
                        return;
                    this.idNota = value;
                    this.NotifyPropertyChanged(PropertyNames.IdNota);
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string chaveDeAcesso;

            public string ChaveDeAcesso
            {
                get
                {
                    return this.chaveDeAcesso;
                }
                set
                {
                    if (String.Equals(this.chaveDeAcesso, value))
                        return;
                    this.chaveDeAcesso = value;
                    this.NotifyPropertyChanged(PropertyNames.ChaveDeAcesso);
                }
            }
            /// <summary>
            /// Expects the parent note as sender and copies its Id and Repositorio, as the other
            /// child types do.
            /// </summary>
            public void NotaChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id": IdNota = (sender as NotaFiscalDeSaidaBO).Id; break;
                    case "Repositorio": this.repositorio = (sender as NotaFiscalDeSaidaBO).Repositorio; break;
                }
            }
        }

        /// <summary>
        /// Ties one item of the note to a crop, with a quantity and a percentage. Its Id link
        /// follows the item rather than the note.
        /// </summary>
        public class LavouraDeOrigem : BasicBO
        {
            /// <summary>
            /// Key used by the Lavoura getter for its lookup. Its default of 0 is what gets queried
            /// if it is never set.
            /// </summary>
            private int idLavoura;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idNota;
            public int IdNota
            {
                get
                {
                    return idNota;
                }
                set
                {
                    if (this.idNota == value)
                        return;
                    this.idNota = value;
                    this.NotifyPropertyChanged(PropertyNames.IdNota);
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idItemDeNota;
            public int IdItemDeNota
            {
                get
                {
                    return this.idItemDeNota;
                }
                set
                {
                    if (this.idItemDeNota == value)
                        return;
                    this.idItemDeNota = value;
                    this.NotifyPropertyChanged(PropertyNames.IdItemDeNota);
                }
            }
            public int IdLavoura
            {
                get
                {
                    return idLavoura;
                }
                set
                {
                    if (this.idLavoura == value)
                        return;
                    // Cleared before the store: PropertyChanged.Fody raises the notices right after it.
                    lavoura = null;
                    this.idLavoura = value;
                    // Lavoura is announced before IdLavoura, so listeners re-read a getter that
                    // will load the crop for the new id.
                    this.NotifyPropertyChanged(PropertyNames.Lavoura);
                    this.NotifyPropertyChanged(PropertyNames.IdLavoura);
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal quantidade;
            public decimal Quantidade
            {
                get
                {
                    return this.quantidade;
                }
                set
                {
                    // Decimal equality ignores scale, so setting 10.0 over 10 raises no notice.
                    if (decimal.Equals(this.quantidade, value))
                        return;
                    this.quantidade = value;
                    this.NotifyPropertyChanged(PropertyNames.Quantidade);
                }
            }
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal percentagem;
            public decimal Percentagem
            {
                get
                {
                    return this.percentagem;
                }
                set
                {
                    if (decimal.Equals(this.percentagem, value))
                        return;
                    this.percentagem = value;
                    this.NotifyPropertyChanged(PropertyNames.Percentagem);
                }
            }

            private PlanejamentoAgricola.LavouraBO lavoura;
            /// <summary>
            /// Returns the cached crop when there is one. Otherwise it queries
            /// repositorio.Lavouras.Consulta(idLavoura) and caches the result, so repositorio must
            /// be set before the first read. An empty result throws with the id in the message, and
            /// nothing is cached, so the next read queries again.
            /// </summary>
            public PlanejamentoAgricola.LavouraBO Lavoura
            {
                get
                {
                    if (lavoura != null)
                        return lavoura;

                    lavoura = repositorio.Lavouras.Consulta(idLavoura);
                    if (lavoura == null)
                        throw new Exception(String.Format("Lavoura {0} não encontrada!", idLavoura));

                    // Keeps the crop's own repository when it has one and only fills it in from
                    // this record when it is null.
                    lavoura.Repositorio = lavoura.Repositorio ?? this.repositorio;
                    return lavoura;
                }
            }

            /// <summary>
            /// Expects the parent item as sender, not the note: the item's Id goes into
            /// IdItemDeNota, and IdNota is not touched here.
            /// </summary>
            public void ItemDeNotaChanged(object sender, PropertyChangedEventArgs e)
            {

                switch (e.PropertyName)
                {
                    case "Id": IdItemDeNota = (sender as NotaFiscalDeSaidaBO.Item).Id; break;
                    // The repository comes from the item and is written to the field without a
                    // notice. This is what the Lavoura getter later queries.
                    case "Repositorio": this.repositorio = (sender as NotaFiscalDeSaidaBO.Item).Repositorio; break;
                }
            }
        }

    }
}
