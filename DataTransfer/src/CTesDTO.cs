using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Inf = Infra.TypeExtension.DateTimeExtension;

namespace DataTransfer.DTO
{
    public class CTesDTO : INotifyPropertyChanged
    {
        #region Properties 

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<CTeDTO> cTes;
        public List<CTeDTO> CTes
        {
            get => cTes;
            set
            {
                if (Equals(cTes, value))
                    return;

                cTes = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CTes)));
            }
        }

        public Dictionary<int, EmpresaDTO> Empresas;
        public Dictionary<int, ClienteDTO> Clientes;
        #endregion

        #region Normalizar e Denormalizar DTO
        public void Normaliza()
        {
            var gErp = CTes.GroupBy(cte => new { cte.Empresa.Id, cte.Empresa.Nome });
            var eErp = gErp.Select(grupos => new EmpresaDTO { Id = grupos.Key.Id, Nome = grupos.Key.Nome });

            Empresas = eErp.ToDictionary(e => e.Id);

            var gRemet = CTes.GroupBy(cte => new { cte.Remetente.Id, cte.Remetente.Nome, cte.Remetente.Cnpj, cte.Remetente.Cpf });
            var rEmet = gRemet.Select(grupos => new ClienteDTO { Id = grupos.Key.Id, Nome = grupos.Key.Nome, Cnpj = grupos.Key.Cnpj, Cpf = grupos.Key.Cpf });

            var gDest = CTes.GroupBy(cte => new { cte.Destinatario.Id, cte.Destinatario.Nome, cte.Destinatario.Cnpj, cte.Destinatario.Cpf });
            var rDest = gDest.Select(grupos => new ClienteDTO { Id = grupos.Key.Id, Nome = grupos.Key.Nome, Cnpj = grupos.Key.Cnpj, Cpf = grupos.Key.Cpf });

            Clientes = new Dictionary<int, ClienteDTO>();

            foreach (var remetente in rEmet.ToList())
            {
                if (Clientes.ContainsKey(remetente.Id))
                    continue;

                Clientes.Add(remetente.Id, remetente);
            }
            foreach (var destinatario in rDest.ToList())
            {
                if (Clientes.ContainsKey(destinatario.Id))
                    continue;

                Clientes.Add(destinatario.Id, destinatario);
            }
        }
        public void Denormaliza()
        {
            foreach (var cte in CTes)
            {
                cte.Empresa = Empresas[cte.IdEmpresa];
                cte.Remetente = Clientes[cte.IdRemetente];
                cte.Destinatario = Clientes[cte.IdDestinatario];
            }
        }
        #endregion

        #region DTO CTes
        [DataContract(Name = "DC286", Namespace = "")]
        public class CTeDTO
        {
            #region Atributos
            private DateTime dataDeEmissao;
            #endregion

            #region Properties
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdCTe { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdEmpresa { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public DateTime DataDeEmissao
            {
                get { return this.dataDeEmissao; }
                set { this.dataDeEmissao = Inf.ToUtc(value); }
            }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string SerieDoCTe { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string NumeroDoCTe { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string SituacaoCTe { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int IdRemetente { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int IdDestinatario { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string NomeDoMunicipioInicio { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public string NomeDoMunicipioFim { get; set; }

            [DataMember(Name = "K", EmitDefaultValue = false)]
            public string SiglaDaUFInicio { get; set; }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public string SiglaDaUFFim { get; set; }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal ValorTotalPrestacaoServico { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public string ProdutoPredominante { get; set; }

            [DataMember(Name = "O", EmitDefaultValue = false)]
            public int? IdMDFe { get; set; }

            [DataMember(Name = "P", EmitDefaultValue = false)]
            public MDFeDTO MDFe { get; set; }

            [DataMember(Name = "Q", EmitDefaultValue = false)]
            public List<NotaFiscalDTO> NotasFiscais { get; set; }

            [IgnoreDataMember]
            public EmpresaDTO Empresa { get; set; }

            [IgnoreDataMember]
            public ClienteDTO Remetente { get; set; }

            [IgnoreDataMember]
            public ClienteDTO Destinatario { get; set; }
            #endregion
        }
        #endregion

        #region DTO Empresa
        [DataContract(Name = "DC286a", Namespace = "")]
        public class EmpresaDTO
        {
            #region Properties
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }
            #endregion
        }
        #endregion

        #region DTO NotaFiscalDTO
        [DataContract(Name = "DC286b", Namespace = "")]
        public class NotaFiscalDTO
        {
            #region Properties 
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdCTe { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Numero { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Serie { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string DescricaoDoProdutoPredominante { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public decimal Quantidade { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public int IdCliente { get; set; }
            #endregion
        }
        #endregion

        #region DTO ClienteDTO
        [DataContract(Name = "DC286c", Namespace = "")]
        public class ClienteDTO
        {
            #region Properties 
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Cnpj { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Cpf { get; set; }
            #endregion
        }
        #endregion

        #region DTO MDFeDTO
        [DataContract(Name = "DC286d", Namespace = "")]
        public class MDFeDTO
        {
            #region Properties 
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Serie { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Numero { get; set; }
            #endregion
        }
        #endregion

        #region Event
        [field: NonSerialized]
        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event PropertyChangedEventHandler PropertyChanged;

        [DebuggerNonUserCode]
        [GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, eventArgs);
            }
        }
        #endregion
    }
}
