/*
 * Carries a list of Analise records plus four id-keyed lookup dictionaries, and moves descriptive
 * text between them. Normaliza reads the year, company, farm and plot ids and texts from every
 * record and rebuilds the dictionaries with one entry per id. Denormaliza does the reverse: it
 * looks up each id and copies the text back onto each record. Analise's data contract excludes
 * those text properties, while the small entry types stored in the dictionaries include them. The
 * outer class and Analise call OnPropertyChanged only when an assigned value differs from the
 * stored one; the four entry classes are plain auto-property holders.
 */
namespace DataTransfer.DTO {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    public class AnalisesDeSoloMacroDTO : DTOBase {
        /// <summary>
        /// Source of every dictionary built by Normaliza and target of every text written by
        /// Denormaliza.
        /// </summary>
        private List<Analise> analises;
        /// <summary>
        /// Keyed by IdAnoAgricola; rebuilt from scratch by each Normaliza call.
        /// </summary>
        private Dictionary<int, AnoAgricola> anosAgricolas;
        private Dictionary<int, Empresa> empresas;
        private Dictionary<int, Fazenda> fazendas;
        private Dictionary<int, Talhao> talhoes;

        public List<Analise> Analises {
            get { return analises; }
            set {
                // For List and Dictionary, Equals falls back to reference identity. Assigning the
                // same instance again is ignored, but a different list with identical contents
                // still notifies. Adding or removing items inside the list raises nothing here.
                if (Equals(analises, value)) return;
                analises = value;
                OnPropertyChanged();
            }
        }

        public Dictionary<int, AnoAgricola> AnosAgricolas {
            get { return anosAgricolas; }
            set {
                if (Equals(anosAgricolas, value)) return;
                anosAgricolas = value;
                OnPropertyChanged();
            }
        }

        public Dictionary<int, Empresa> Empresas {
            get { return empresas; }
            set {
                if (Equals(empresas, value)) return;
                empresas = value;
                OnPropertyChanged();
            }
        }

        public Dictionary<int, Fazenda> Fazendas {
            get { return fazendas; }
            set {
                if (Equals(fazendas, value)) return;
                fazendas = value;
                OnPropertyChanged();
            }
        }

        public Dictionary<int, Talhao> Talhoes {
            get { return talhoes; }
            set {
                if (Equals(talhoes, value)) return;
                talhoes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The four steps read only Analises and write separate properties, so their order does not
        /// matter. Analises must be non-null. Each id must appear with one text across all records
        /// (one code and name pair for plots), or ToDictionary throws ArgumentException on the
        /// repeated key. Each call assigns new dictionary instances, so all four properties notify
        /// every time. An empty list yields four empty dictionaries.
        /// </summary>
        public void Normaliza() {
            normalizaAnosAgricolas();
            normalizaEmpresas();
            normalizaFazendas();
            normalizaTalhoes();
        }

        /// <summary>
        /// Needs Analises and all four dictionaries to be non-null. Every text field is
        /// overwritten: a found id copies the entry's text, and a missing id sets the field to
        /// null, so no earlier value survives. Example: a record with IdFazenda 7 and a Fazendas
        /// dictionary holding only key 4 ends with NomeDaFazenda null.
        /// </summary>
        public void Denormaliza() {
            foreach (var analise in Analises) {
                analise.AnoFormatado = AnosAgricolas.ContainsKey(analise.IdAnoAgricola) ? AnosAgricolas[analise.IdAnoAgricola].AnoFormatado : null;
                analise.NomeDaEmpresa = Empresas.ContainsKey(analise.IdEmpresa) ? Empresas[analise.IdEmpresa].Nome : null;
                analise.NomeDaFazenda = Fazendas.ContainsKey(analise.IdFazenda) ? Fazendas[analise.IdFazenda].Nome : null;
                // The plot entry is looked up once per field; both lookups use the same key, so
                // code and name come from the same entry or are both null.
                analise.CodigoDoTalhao = Talhoes.ContainsKey(analise.IdTalhao) ? Talhoes[analise.IdTalhao].Codigo : null;
                analise.NomeDoTalhao = Talhoes.ContainsKey(analise.IdTalhao) ? Talhoes[analise.IdTalhao].Nome : null;
            }
        }

        private void normalizaAnosAgricolas() {
            // Grouping on id and text together gives one group per distinct pair. Example: records
            // (1,"A"), (1,"A"), (2,"B") give groups 1 and 2. Records (1,"A") and (1,"a") give two
            // groups with Id 1, because string parts of the key compare ordinally. Records whose
            // id was never set contribute key 0. AsEnumerable does not run the query; it runs
            // inside ToDictionary on the next line.
            var lista = (from analise in Analises group analise by new { analise.IdAnoAgricola, analise.AnoFormatado} into grupo select new AnoAgricola { Id = grupo.Key.IdAnoAgricola, AnoFormatado = grupo.Key.AnoFormatado }).AsEnumerable();
            // Throws ArgumentException if two groups share an Id, which happens only when one id
            // carries differing texts.
            AnosAgricolas = lista.ToDictionary(e => e.Id);
        }

        private void normalizaEmpresas() {
            var lista = (from analise in Analises group analise by new { analise.IdEmpresa, analise.NomeDaEmpresa} into grupo select new Empresa { Id = grupo.Key.IdEmpresa, Nome = grupo.Key.NomeDaEmpresa }).AsEnumerable();
            // Same rule as the year dictionary: a company id seen with two different names makes
            // this throw.
            Empresas = lista.ToDictionary(e => e.Id);
        }

        private void normalizaFazendas() {
            var lista = (from analise in Analises group analise by new { analise.IdFazenda, analise.NomeDaFazenda} into grupo select new Fazenda { Id = grupo.Key.IdFazenda, Nome = grupo.Key.NomeDaFazenda }).AsEnumerable();
            // A farm id seen with two different names makes this throw.
            Fazendas = lista.ToDictionary(e => e.Id);
        }

        private void normalizaTalhoes() {
            // Plots group on id, code and name together, so a plot id must carry the same code and
            // the same name in every record. Example: (9,"T1","Norte") and (9,"T1","norte") give
            // two groups with Id 9, and the next line throws.
            var lista = (from analise in Analises group analise by new { analise.IdTalhao, analise.CodigoDoTalhao, analise.NomeDoTalhao} into grupo select new Talhao { Id = grupo.Key.IdTalhao, Codigo = grupo.Key.CodigoDoTalhao, Nome = grupo.Key.NomeDoTalhao }).AsEnumerable();
            Talhoes = lista.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Contract and member names are short fixed strings. Renaming a C# property leaves the
        /// serialized form unchanged, but changing a Name value changes it. With EmitDefaultValue
        /// false, members holding 0, null or default(DateTime) are left out and read back as those
        /// same defaults.
        /// </summary>
        [DataContract(Name = "DC238", Namespace = "")]
        public class Analise : DTOBase {
            private DateTime dataDaAmostragem;
            private DateTime dataDoLaudo;
            private int id;
            private int idAnoAgricola;
            private int idEmpresa;
            private int idFazenda;
            private int idTalhao;
            private int idLaboratorio;
            private string numeroDaAmostra;
            private int profundidade;
            private int numeroDoLaboratorio;
            private decimal phCaCl2;
            private decimal phSmp;
            private decimal hal;
            private decimal al;
            private decimal c;
            private decimal n;
            private decimal mo;
            private decimal pMehlich;
            private decimal pResina;
            private decimal k;
            private decimal ca;
            private decimal mg;
            private decimal s;
            private decimal ctc;
            private decimal v;
            private string nomeDaEmpresa;
            private string nomeDaFazenda;
            private string codigoDoTalhao;
            private string nomeDoTalhao;
            private string anoFormatado;

            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id {
                get { return id; }
                set {
                    // Comparing before assigning means OnPropertyChanged fires only on a real
                    // change; every setter in this class follows that pattern.
                    if (id == value) return;
                    id = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdAnoAgricola {
                get { return idAnoAgricola; }
                set {
                    if (idAnoAgricola == value) return;
                    idAnoAgricola = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdEmpresa {
                get { return idEmpresa; }
                set {
                    if (idEmpresa == value) return;
                    idEmpresa = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int IdFazenda {
                get { return idFazenda; }
                set {
                    if (idFazenda == value) return;
                    idFazenda = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int IdTalhao {
                get { return idTalhao; }
                set {
                    if (idTalhao == value) return;
                    idTalhao = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public DateTime DataDaAmostragem {
                get { return dataDaAmostragem; }
                set {
                    // DateTime.Equals compares ticks only and ignores Kind. Example: stored 10:00
                    // Utc, assigned 10:00 Local returns here and keeps the stored Kind.
                    if (DateTime.Equals(dataDaAmostragem, value)) return;
                    // SpecifyKind relabels the value without converting it. Example: an assigned
                    // 11:00 Local is stored as 11:00 Utc, with the clock reading unchanged and no
                    // offset applied.
                    dataDaAmostragem = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public DateTime DataDoLaudo {
                get { return dataDoLaudo; }
                set {
                    if (DateTime.Equals(dataDoLaudo, value)) return;
                    // Same relabeling as DataDaAmostragem: the ticks are kept and only the Kind
                    // becomes Utc.
                    dataDoLaudo = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int IdLaboratorio {
                get { return idLaboratorio; }
                set {
                    if (idLaboratorio == value) return;
                    idLaboratorio = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string NumeroDaAmostra {
                get { return numeroDaAmostra; }
                set {
                    // Ordinal comparison is case-sensitive, and two nulls compare equal. Assigning
                    // "a1" over "A1" therefore notifies, while null over null does not.
                    if (string.Equals(numeroDaAmostra, value, StringComparison.Ordinal)) return;
                    numeroDaAmostra = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public int Profundidade {
                get { return profundidade; }
                set {
                    if (profundidade == value) return;
                    profundidade = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public int NumeroDoLaboratorio {
                get { return numeroDoLaboratorio; }
                set {
                    if (numeroDoLaboratorio == value) return;
                    numeroDoLaboratorio = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public decimal PhCaCl2 {
                get { return phCaCl2; }
                set {
                    // decimal.Equals compares numeric value, not scale. Assigning 1.00 over a
                    // stored 1.0 returns here, so the stored value keeps its single decimal place.
                    if (decimal.Equals(phCaCl2, value)) return;
                    phCaCl2 = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal PhSmp {
                get { return phSmp; }
                set {
                    if (decimal.Equals(phSmp, value)) return;
                    phSmp = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal Hal {
                get { return hal; }
                set {
                    if (decimal.Equals(hal, value)) return;
                    hal = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public decimal Al {
                get { return al; }
                set {
                    if (decimal.Equals(al, value)) return;
                    al = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public decimal C {
                get { return c; }
                set {
                    if (decimal.Equals(c, value)) return;
                    c = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public decimal N {
                get { return n; }
                set {
                    if (decimal.Equals(n, value)) return;
                    n = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "R", EmitDefaultValue = false)]
            public decimal Mo {
                get { return mo; }
                set {
                    if (decimal.Equals(mo, value)) return;
                    mo = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "S", EmitDefaultValue = false)]
            public decimal PMehlich {
                get { return pMehlich; }
                set {
                    if (decimal.Equals(pMehlich, value)) return;
                    pMehlich = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "T", EmitDefaultValue = false)]
            public decimal PResina {
                get { return pResina; }
                set {
                    if (decimal.Equals(pResina, value)) return;
                    pResina = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "U", EmitDefaultValue = false)]
            public decimal K {
                get { return k; }
                set {
                    if (decimal.Equals(k, value)) return;
                    k = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "V", EmitDefaultValue = false)]
            public decimal Ca {
                get { return ca; }
                set {
                    if (decimal.Equals(ca, value)) return;
                    ca = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "W", EmitDefaultValue = false)]
            public decimal Mg {
                get { return mg; }
                set {
                    if (decimal.Equals(mg, value)) return;
                    mg = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "X", EmitDefaultValue = false)]
            public decimal S {
                get { return s; }
                set {
                    if (decimal.Equals(s, value)) return;
                    s = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "Y", EmitDefaultValue = false)]
            public decimal Ctc {
                get { return ctc; }
                set {
                    if (decimal.Equals(ctc, value)) return;
                    ctc = value;
                    OnPropertyChanged();
                }
            }

            [DataMember(Name = "Z", EmitDefaultValue = false)]
            public decimal V {
                get { return v; }
                set {
                    if (decimal.Equals(v, value)) return;
                    v = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Excluded from the contract, so a deserialized Analise has this null until
            /// Denormaliza fills it from Empresas. Normaliza reads it to build that dictionary.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaEmpresa {
                get { return nomeDaEmpresa; }
                set {
                    if (string.Equals(nomeDaEmpresa, value, StringComparison.Ordinal)) return;
                    nomeDaEmpresa = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Filled by Denormaliza from Fazendas and read by Normaliza; never serialized with the
            /// record.
            /// </summary>
            [IgnoreDataMember]
            public string NomeDaFazenda {
                get { return nomeDaFazenda; }
                set {
                    if (string.Equals(nomeDaFazenda, value, StringComparison.Ordinal)) return;
                    nomeDaFazenda = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Paired with NomeDoTalhao: Normaliza groups on both, so both must agree for a given
            /// IdTalhao across records.
            /// </summary>
            [IgnoreDataMember]
            public string CodigoDoTalhao {
                get { return codigoDoTalhao; }
                set {
                    if (string.Equals(codigoDoTalhao, value, StringComparison.Ordinal)) return;
                    codigoDoTalhao = value;
                    OnPropertyChanged();
                }
            }

            [IgnoreDataMember]
            public string NomeDoTalhao {
                get { return nomeDoTalhao; }
                set {
                    if (string.Equals(nomeDoTalhao, value, StringComparison.Ordinal)) return;
                    nomeDoTalhao = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// Filled by Denormaliza from AnosAgricolas; a missing IdAnoAgricola key leaves it
            /// null.
            /// </summary>
            [IgnoreDataMember]
            public string AnoFormatado {
                get { return anoFormatado; }
                set {
                    if (string.Equals(anoFormatado, value, StringComparison.Ordinal)) return;
                    anoFormatado = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Entry type for AnosAgricolas values, built only by normalizaAnosAgricolas. It has no
        /// change notification. An Id of 0 or a null text is left out when serialized.
        /// </summary>
        [DataContract(Name = "DC238a", Namespace = "")]
        public class AnoAgricola {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string AnoFormatado { get; set; }
        }

        [DataContract(Name = "DC238b", Namespace = "")]
        public class Empresa {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        [DataContract(Name = "DC238c", Namespace = "")]
        public class Fazenda {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// Entry type for Talhoes values; it carries both texts that Denormaliza copies back onto
        /// each record.
        /// </summary>
        [DataContract(Name = "DC238d", Namespace = "")]
        public class Talhao {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Codigo { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
    }
}
