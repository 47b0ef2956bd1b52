namespace Domain.Administracao
{
    public class AprovacaoBuilder : System.ComponentModel.INotifyPropertyChanged
    {
        [System.NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

        public AprovacaoBO GeraAlteracaoDeVencimentoDeContaAPagarAAprovar(int idEmpresa, int idUsuario, DataTransfer.DTO.AlteracaoDeVencimentoDTO alteracao)
        {
            return new AprovacaoBO()
            {
                CodigoDaOperacao = Constants.VO.OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAPagar.Codigo,
                CodigoDaSituacao = Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = Newtonsoft.Json.JsonConvert.SerializeObject(alteracao),
                DataDaSolicitacao = System.DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = alteracao.IdOrigem,
                IdUsuarioSolicitante = idUsuario,
            };
        }

        public AprovacaoBO GeraAlteracaoDeVencimentoDeContaAReceberAAprovar(int idEmpresa, int idUsuario, DataTransfer.DTO.AlteracaoDeVencimentoDTO alteracao)
        {
            return new AprovacaoBO()
            {
                CodigoDaOperacao = Constants.VO.OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAReceber.Codigo,
                CodigoDaSituacao = Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = Newtonsoft.Json.JsonConvert.SerializeObject(alteracao),
                DataDaSolicitacao = System.DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = alteracao.IdOrigem,
                IdUsuarioSolicitante = idUsuario,
            };
        }

        public AprovacaoBO GeraAlteracaoDeDuplicatasDeFaturaDeVenda(int idEmpresa, int idUsuario, DataTransfer.DTO.AlteracaoDeDuplicatasDTO alteracao)
        {
            return new AprovacaoBO()
            {
                CodigoDaOperacao = Constants.VO.OperacaoAAprovarVO.AlteracaoDeDuplicatasDeFaturaDeVenda.Codigo,
                CodigoDaSituacao = Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = Newtonsoft.Json.JsonConvert.SerializeObject(alteracao),
                DataDaSolicitacao = System.DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = alteracao.IdOrigem,
                IdUsuarioSolicitante = idUsuario,
            };
        }

        public AprovacaoBO GeraAlteracaoDeDuplicatasDeNFDeVenda(int idEmpresa, int idUsuario, DataTransfer.DTO.AlteracaoDeDuplicatasDTO alteracao)
        {
            return new AprovacaoBO()
            {
                CodigoDaOperacao = Constants.VO.OperacaoAAprovarVO.AlteracaoDeDuplicatasDeNFDeVenda.Codigo,
                CodigoDaSituacao = Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = Newtonsoft.Json.JsonConvert.SerializeObject(alteracao),
                DataDaSolicitacao = System.DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = alteracao.IdOrigem,
                IdUsuarioSolicitante = idUsuario,
            };
        }
        public AprovacaoBO GeraSolicitacaoDeVendaAInadimplente(int idUsuario, DataTransfer.DTO.VendaAInadimplenteDTO solicitacao)
        {
            return new AprovacaoBO()
            {
                CodigoDaOperacao = Constants.VO.OperacaoAAprovarVO.VendaAInadimplente.Codigo,
                CodigoDaSituacao = Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = Newtonsoft.Json.JsonConvert.SerializeObject(solicitacao),
                DataDaSolicitacao = System.DateTime.Now,
                IdEmpresa = solicitacao.IdEmpresa,
                IdOrigem = solicitacao.IdOrigem,
                IdUsuarioSolicitante = idUsuario,
            };
        }

        public AprovacaoBO GeraACompraSemOrdemAAprovar(int idEmpresa, int idUsuario, int idNota, DataTransfer.DTO.ProtocoloDeCompraSemOrdemDTO protocolo)
        {
            return new AprovacaoBO()
            {
                CodigoDaOperacao = Constants.VO.OperacaoAAprovarVO.CompraSemOrdem.Codigo,
                CodigoDaSituacao = Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = Newtonsoft.Json.JsonConvert.SerializeObject(protocolo),
                DataDaSolicitacao = System.DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = protocolo.IdNota,
                IdUsuarioSolicitante = idUsuario,
            };
        }

        public AprovacaoBO GeraMedicaoAcimaDaContratada(int idEmpresa, int idUsuario, int idMedicao, DataTransfer.DTO.MedicaoDeServicoDTO medicao)
        {
            return new AprovacaoBO()
            {
                CodigoDaOperacao = Constants.VO.OperacaoAAprovarVO.MedicaoAcimaDaContratada.Codigo,
                CodigoDaSituacao = Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = Newtonsoft.Json.JsonConvert.SerializeObject(medicao),
                DataDaSolicitacao = System.DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = idMedicao,
                IdUsuarioSolicitante = idUsuario,
                Justificativa = medicao.Justificativa
            };
        }

        public AprovacaoBO GeraPagamentoDeTituloComAcrescimo(int idEmpresa, int idUsuario, Domain.dto.PagamentoDeTitulosDTO lote)
        {
            return new AprovacaoBO()
            {
                CodigoDaOperacao = Constants.VO.OperacaoAAprovarVO.PagamentoDeTituloComAcrescimo.Codigo,
                CodigoDaSituacao = Constants.VO.SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = Newtonsoft.Json.JsonConvert.SerializeObject(lote),
                DataDaSolicitacao = System.DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = 0,
                IdUsuarioSolicitante = idUsuario,
                Justificativa = lote.Justificativa
            };
        }

        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                var propertyChanged = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do
                {
                    comparand = propertyChanged;
                    var value2 = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Combine(comparand, value);
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, value2, comparand);
                } while (!ReferenceEquals(propertyChanged, comparand));
            }
            remove
            {
                var propertyChanged = this.propertyChangedHandler;
                System.ComponentModel.PropertyChangedEventHandler comparand;
                do
                {
                    comparand = propertyChanged;
                    var value2 = (System.ComponentModel.PropertyChangedEventHandler) System.Delegate.Remove(comparand, value);
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref this.propertyChangedHandler, value2, comparand);
                } while (!ReferenceEquals(propertyChanged, comparand));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            var propertyChanged = this.propertyChangedHandler;
            if (propertyChanged != null)
                propertyChanged(this, eventArgs);
        }
    }
}
