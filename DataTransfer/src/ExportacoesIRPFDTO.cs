namespace DataTransfer.DTO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Representa uma relação das últimas exportações de informações para o sistema de IRPF, em que cada item de exportação
    /// é caracterizado pela data de execução da exportação, da combinação empresa / sistema-de-contabilidade, e do período dos
    /// lançamentos que o integram.
    /// </summary>
    /// <remarks>
    /// Informações de <see cref="Itens"/> incluem campos auxiliares na forma campo-hash, em que cada campo-hash representa um campo cujo valor
    /// é representado por uma string. O campo hash contém o codigo hash do respectivo valor.
    /// <para>
    /// Durante a serialização, cada instância de "campo hash" deve ser populada com os valores dos respectivos codigos hash. Ao final da
    /// deserialização, deve-se proceder à denormalização, que consiste em popular os campos valor com o valor associado ao codigo hash, que
    /// deve constar das respectivas coleções.
    /// </para>
    /// <para>
    /// Os procedimentos de normalização e denormalização são aplicados pela invocação dos métodos <see cref="Normaliza"/> e <see cref="Denormaliza"/>.
    /// As relações a serem utilizadas são <see cref="Empresas"/> e <see cref="SistemasDeContabilidade"/>.
    /// </para>
    /// </remarks>
    public class ExportacoesIRPFDTO : DTOBase
    {
        /// <summary>
        /// Relação de itens compostos de datas de exportação e de contexto de exportação.
        /// </summary>
        public List<Item> Itens { get; set; }

        /// <summary>
        /// Dicionário de empresas em que a chave de acesso é o Id da empresa.
        /// </summary>
        public Dictionary<int, Empresa> Empresas { get; set; }

        /// <summary>
        /// Dicionário de sistemas de contabilidade em que a chave de acesso é o codigo hash do sistema.
        /// </summary>
        public Dictionary<int, SistemaDeContabilidade> SistemasDeContabilidade { get; set; }

        /// <summary>
        /// Call this before serializing. The names are ignored by the contract, so only Empresas
        /// and SistemasDeContabilidade carry them across. Itens must be non-null, and every
        /// NomeDoSistemaDeContabilidade must be non-null.
        /// </summary>
        public void Normaliza()
        {
            normalizaEmpresas();
            normalizaSistemasDeContabilidade();
        }

        /// <summary>
        /// Call this after deserializing to restore the ignored name fields. Every IdEmpresa and
        /// HashSistemaDeContabilidade in Itens must be a key in the dictionaries; if one is
        /// missing, the indexer throws KeyNotFoundException.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in this.Itens)
            {
                item.NomeDaEmpresa = this.Empresas[item.IdEmpresa].Nome;
                item.NomeDoSistemaDeContabilidade = this.SistemasDeContabilidade[item.HashSistemaDeContabilidade].Nome;
            }
        }

        private void normalizaEmpresas()
        {
            // Groups by the pair (id, name). If one IdEmpresa appears with two different names, it
            // yields two entries, and ToDictionary then throws ArgumentException on the duplicate
            // key.
            IEnumerable<Empresa> empresas = this.Itens
                .GroupBy(item => new { item.IdEmpresa, item.NomeDaEmpresa })
                .Select(grupo => new { grupo.Key.IdEmpresa, grupo.Key.NomeDaEmpresa })
                .Select(grupo => new Empresa { Id = grupo.IdEmpresa, Nome = grupo.NomeDaEmpresa });

            this.Empresas = empresas.ToDictionary(c => c.Id);
        }

        private void normalizaSistemasDeContabilidade()
        {
            // Each item has to get its hash before grouping, because the dictionary key and the
            // item reference are both that hash.
            foreach (var item in this.Itens)
            {
                item.HashSistemaDeContabilidade = item.NomeDoSistemaDeContabilidade.GetHashCode();
            }

            // Two different names with the same GetHashCode give two entries with one key, so
            // ToDictionary throws ArgumentException.
            var sistemas = this.Itens
                .GroupBy(item => new { item.HashSistemaDeContabilidade, item.NomeDoSistemaDeContabilidade })
                .Select(grupo => new { grupo.Key.HashSistemaDeContabilidade, grupo.Key.NomeDoSistemaDeContabilidade })
                .Select(grupo => new SistemaDeContabilidade { Hash = grupo.HashSistemaDeContabilidade, Nome = grupo.NomeDoSistemaDeContabilidade });

            this.SistemasDeContabilidade = sistemas.ToDictionary(c => c.Hash);
        }

        // --------------
        // Classes auxiliares
        // --------------

        [System.Runtime.Serialization.DataContract(Name = "DC223", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// SpecifyKind only relabels the value as UTC and does not shift the clock time. For
            /// example, 10:00 Local becomes 10:00 Utc.
            /// </summary>
            private DateTime dataDeRealizacao;

            /// <summary>
            /// Identificador da exportação de lançamentos
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Data da realização da exportação de lançamentos
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "B", EmitDefaultValue = false)]
            public DateTime DataDeRealizacao
            {
                get { return this.dataDeRealizacao; }
                set { this.dataDeRealizacao = DateTime.SpecifyKind(value, DateTimeKind.Utc); }
            }

            /// <summary>
            /// Referencia à <see cref="Empresa.Id"/>
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "C", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            /// <summary>
            /// Referência à <see cref="SistemaDeContabilidade.Hash"/>.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "D", EmitDefaultValue = false)]
            public int HashSistemaDeContabilidade { get; set; }

            /// <summary>
            /// With EmitDefaultValue = false, null, 0 and default values are left out of the
            /// payload. They read back as those same defaults.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "E", EmitDefaultValue = false)]
            public PeriodoDTO Periodo { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "F", EmitDefaultValue = false)]
            public int NumeroDeLancamentos { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "G", EmitDefaultValue = false)]
            public decimal ValorTotal { get; set; }

            /// <summary>
            /// This is not serialized, so it is empty on the receiving side until Denormaliza runs.
            /// </summary>
            [System.Runtime.Serialization.IgnoreDataMember]
            public string NomeDaEmpresa { get; set; }

            /// <summary>
            /// This is not serialized. It is rebuilt from SistemasDeContabilidade using
            /// HashSistemaDeContabilidade.
            /// </summary>
            [System.Runtime.Serialization.IgnoreDataMember]
            public string NomeDoSistemaDeContabilidade { get; set; }
        }

        /// <summary>
        /// The short contract and member names keep the serialized payload small. Renaming them
        /// breaks compatibility with the other side.
        /// </summary>
        [System.Runtime.Serialization.DataContract(Name = "DC223a", Namespace = "")]
        public class Empresa
        {
            /// <summary>
            /// Identificador da empresa.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            /// <summary>
            /// Nome da empresa
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }

        /// <summary>
        /// The key is the hash of Nome computed in normalizaSistemasDeContabilidade, not a database
        /// identifier.
        /// </summary>
        [System.Runtime.Serialization.DataContract(Name = "DC223b", Namespace = "")]
        public class SistemaDeContabilidade
        {
            /// <summary>
            /// Codigo hash do nome do sistema de contabilidade.
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "A", EmitDefaultValue = false)]
            public int Hash { get; set; }

            /// <summary>
            /// Nome do sistema de contabilidade
            /// </summary>
            [System.Runtime.Serialization.DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
        }
    }
}
