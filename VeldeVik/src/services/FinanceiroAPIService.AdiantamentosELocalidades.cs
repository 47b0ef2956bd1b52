using DataAccess.Context;
using DataTransfer.DTO;
using Newtonsoft.Json;
using System;
using System.IO;
using DataAccess.Reader;
using Infra.TypeExtension;
using System.Collections.Generic;
using BusinessObjects.service;
using System.Linq;
using DataAccess.Cache;

namespace VeldeVik.services
{
    public partial class FinanceiroAPIService
    {
        /***************************************************************************************
         * Rota: Salva Receita do E-Social
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar o objeto ReceitaESocialDTO como parâmetros de entrada  
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO SalvaReceitaESocial(string sessionId, Stream inputStream)
        {
            // Validation here runs before the try, so a rejected session raises out of the method
            // and skips the finally block's FinalizeWork, because the try has not been entered.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();
                var reader = new System.IO.StreamReader(inputStream);
                string body = reader.ReadToEnd();
                ReceitaESocialDTO dto = JsonConvert.DeserializeObject<ReceitaESocialDTO>(body);

                // Id 0 means a new record. Any other Id must already exist, or the null check
                // below rejects the request with a "not found" message.
                var bo = dto.Id == 0 ? new Domain.Financeiro.ReceitaESocialBO() : repositorio.ReceitasESocial.ConsultaReceita(dto.Id);

                if (bo == null) throw new Exception("Receita não encontrada!");

                // The business object needs the repository before Atualiza, which may consult
                // other data through it.
                bo.Repositorio = repositorio;

                bo.Atualiza(dto);
                repositorio.ReceitasESocial.SalvaReceita(bo);

                repositorio.SubmitChanges();

                // The operation is decided from the incoming dto.Id, not from bo.Id. After
                // SubmitChanges a new record has a non-zero bo.Id, but the operation must still be
                // logged as an insert.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                // Runs after SubmitChanges so a newly inserted record already has its generated Id
                // for the audit record.
                new TransacaoRealizadaService().Salva(sessionId, "CÓDIGOS DE RECEITOS DO E-SOCIAL", operacao, bo.Id);
                WorkingUnit.CommitTransaction();

                // The response carries the saved record's Identificador, not the full object.
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(bo.Identificador) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                // FinalizeWork runs on success and on failure alike, for every call that got past
                // session validation.
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Exclui Receitas do E-Social
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar objeto enumerável de inteiros como parâmetros de entrada (deve conter os Ids das Receitas a serem excluídas)  
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ExcluiReceitasESocial(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();
                var reader = new System.IO.StreamReader(inputStream);
                string body = reader.ReadToEnd();
                // The body must be a JSON array of integers, for example [3, 7]. All listed
                // revenue codes are deleted in one submit, and the whole list of Ids is logged as
                // a single audit entry.
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);

                repositorio.ReceitasESocial.ExcluiReceitas(ids);

                // SubmitChanges comes before the audit record, so a deletion refused by the
                // database stops the method before anything is logged.
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CÓDIGOS DE RECEITOS DO E-SOCIAL", "EXCLUSÃO", ids);
                WorkingUnit.CommitTransaction();

                var retorno = new ApiResponseDTO { IsSucesso = true };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Adiantamentos a Fornecedores pela empresa para baixa
         * Método HTTP: POST
         * Header esperado: sessionId = string
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaAdiantamentosAFornecedoresParaBaixa(string sessionId, string idEmpresa, string idFornecedor)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // ToInt converts the route strings to integers before the reader is queried; both
                // the company Id and the supplier Id go through it.
                AdiantamentosAFornecedoresParaBaixaDTO adiantamentos = new AdiantamentosAFornecedoresParaBaixaReader().ListaAdiantamentos(idEmpresa.ToInt(), idFornecedor.ToInt());
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(adiantamentos) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Contas a Receber adiantamentos
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar objeto FiltroDeAdiantamentosDeClientesDTO como parâmetro de entrada  
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaAdiantamentosDeClientes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                // JsonConvert returns null for an empty body. The reader then receives a null
                // filter, and any exception it throws is returned as a failure message.
                var filtro = JsonConvert.DeserializeObject<FiltroDeAdiantamentosDeClientesDTO>(body);

                var dto = new AdiantamentosDeClientesReader().ListaAdiantamentos(filtro);
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Contas a Receber adiantamentos de cliente
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar objeto FiltroDeAdiantamentosDeClienteDTO
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaAdiantamentosDeCliente(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                // The filter type here is the single-client variant, which differs from the one
                // used by ListaAdiantamentosDeClientes.
                var filtro = JsonConvert.DeserializeObject<FiltroDeAdiantamentosDeClienteDTO>(body);

                var dto = new AdiantamentosDeClienteReader().ListaAdiantamentos(filtro);
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Adiantamentos a Receber na empresa para baixa
         * Método HTTP: POST
         * Header esperado: sessionId = string
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaAdiantamentosDeClientesParaBaixa(string sessionId, string idEmpresa, string idCliente)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // As with suppliers, the company and client Ids arrive as strings and are
                // converted with ToInt.
                AdiantamentosDeClientesParaBaixaDTO adiantamentos = new AdiantamentosDeClientesParaBaixaReader().ListaAdiantamentos(idEmpresa.ToInt(), idCliente.ToInt());
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(adiantamentos) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Transfere Adiantamento de Cliente
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar Objeto TransferenciaDeAdiantamentoDeClienteDTO
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO TransfereAdiantamentoDeCliente(string sessionId, Stream inputStream)
        {
            // Session validation sits outside the try, so an invalid session surfaces as an
            // exception from the service call, not as an ApiResponseDTO with IsSucesso = false.
            // Methods that validate inside the try turn the same failure into a normal failure
            // response instead.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                TransferenciaDeAdiantamentoDeClienteDTO dto = JsonConvert.DeserializeObject<TransferenciaDeAdiantamentoDeClienteDTO>(body);

                var bo = new Domain.Financeiro.TransferenciaDeAdiantamentoDeClienteBO(repositorio, dto);

                // Equal source and destination clients means the advance stays with the same
                // client and moves between companies. That path produces several accounting
                // entries; a different destination client produces exactly one.
                if (bo.IdClienteDeDestino != bo.IdClienteDeOrigem)
                {
                    // One entry moves the advance from the source client to the destination
                    // client. It is saved and submitted before logging, so its Id is already
                    // assigned when the audit record reads it.
                    var lcTransferencia = bo.TransfereAdiantamentoEntreClientes();

                    repositorio.LancamentosContabeis.Salva(lcTransferencia);

                    repositorio.SubmitChanges();

                    new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lcTransferencia.Id);
                }
                else
                {
                    // Moving between companies returns a collection of entries, so the audit
                    // record logs all of their Ids. It receives the projected sequence rather than
                    // a single Id.
                    var lcsTransferencia = bo.TransfereAdiantamentoEntreEmpresas();

                    repositorio.LancamentosContabeis.Salva(lcsTransferencia);

                    repositorio.SubmitChanges();

                    new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lcsTransferencia.Select(l => l.Id));
                }

                // Commit happens only after the entries and the audit record are written. Any
                // exception before this point goes to the catch, which rolls back the whole
                // transfer.
                WorkingUnit.CommitTransaction();

                var retorno = new ApiResponseDTO { IsSucesso = true };
                return retorno;
            }
            catch (Exception ex)
            {
                // Rollback undoes everything since StartTransaction, including entries already
                // sent by SubmitChanges. The client then gets only the exception message.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Lista Unidades da Federação
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Nenhum
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaUnidadesDaFederacao(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var unidades = new UnidadeDaFederacaoReader().ListaUnidades();

                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(unidades) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Unidade da Federação
         * Método HTTP: POST
         * Header esperado: sessionId = string
         * Body esperado: Nenhum
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ConsultaUnidadeDaFederacao(string sessionId, string idUnidade)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var unidadeDaFederacao = new UnidadeDaFederacaoReader().ConsultaUnidade(idUnidade.ToInt());

                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(unidadeDaFederacao) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Salva Unidade da Federação
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar o objeto UnidadeDaFederacaoDTO como parâmetros de entrada  
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO SalvaUnidadeDaFederacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                UnidadeDaFederacaoDTO dto = JsonConvert.DeserializeObject<UnidadeDaFederacaoDTO>(body);

                // Existing records are read bypassing the cache, so the edit starts from the
                // stored row rather than a cached copy that may be stale.
                var bo = dto.Id == 0 ? new Domain.Financeiro.UnidadeDaFederacaoBO() : repositorio.UnidadesDaFederacao.ConsultaUnidadeSemUsarCache(dto.Id);

                if (bo == null) throw new Exception("Unidade não encontrada!");

                // A record loaded from the repository keeps the repository it came with. Only a
                // newly created object, whose Repositorio is null, gets this request's repository.
                bo.Repositorio = bo.Repositorio ?? repositorio;

                bo.Nome = dto.Nome;
                bo.Sigla = dto.Sigla;
                // The client's TimeStamp is copied onto the entity, so the save works against the
                // version the client last read, not the one just loaded.
                bo.TimeStamp = dto.TimeStamp;

                repositorio.UnidadesDaFederacao.SalvaUnidade(bo);

                repositorio.SubmitChanges();

                // As in the other save methods, dto.Id decides insert versus update, because bo.Id
                // is already set after SubmitChanges.
                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "UNIDADES DA FEDERAÇÃO", operacao, bo.Id);

                WorkingUnit.CommitTransaction();

                // The cached list of federation units is cleared only after a successful commit. A
                // failed save jumps to the catch and leaves the cache as it was. The next read
                // rebuilds the list from the database.
                var fCache = CacheProvider.RecuperaCache(WorkingUnit.DatabaseName);
                fCache.UnidadesDaFederacao = null;

                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(bo.Identificador) };
                return retorno;
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Exclui Unidade da Federação
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar o id a ser excluído como parâmetro.
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ExcluiUnidadeDaFederacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                // The body must be a bare JSON integer, not an object or a list.
                Int32 id = JsonConvert.DeserializeObject<Int32>(body);

                repositorio.UnidadesDaFederacao.ExcluiUnidade(id);

                // SubmitChanges comes before the audit record and the commit. A deletion blocked
                // by the database raises here and is rolled back in the catch.
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "UNIDADES DA FEDERAÇÃO", "EXCLUSÃO", id);

                WorkingUnit.CommitTransaction();

                // The cache is cleared after commit so later reads reload the list without the
                // deleted unit.
                var fCache = CacheProvider.RecuperaCache(WorkingUnit.DatabaseName);
                fCache.UnidadesDaFederacao = null;

                var retorno = new ApiResponseDTO { IsSucesso = true };
                return retorno;
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Lista paises cadastrados
         * Método HTTP: GET
         * Header esperado: sessionId = string
         **************************************************************************************/
        public ApiResponseDTO ListaPaises(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var paises = new PaisReader().ListaPaises();
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(paises) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Lista municipios cadastrados
         * Método HTTP: GET
         * Header esperado: sessionId = string 
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaMunicipios(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var municipios = new MunicipioReader().ListaMunicipios();

                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(municipios) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Lista municipios cadastrados de imovéis rurais
         * Método HTTP: GET
         * Header esperado: sessionId = string
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaMunicipiosDosImoveisRurais(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var idsMunicipiosDosImoveis = new ImovelRuralReader().ListaIdsMunicipios();
                // Only municipalities whose Ids appear on rural properties are returned. The Ids
                // come from a separate reader first and are passed as the filter.
                var municipios = new MunicipioReader().ListaMunicipios(idsMunicipiosDosImoveis);

                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(municipios) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Municípios cadastrado
         * Método HTTP: POST
         * Header esperado: sessionId = string
         * Body esperado: Nenhum
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ConsultaMunicipio(string sessionId, string idMunicipio)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                var municipio = new MunicipioReader().ConsultaMunicipio(idMunicipio.ToInt());

                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(municipio) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta municipio pelo código ibge
         * Método HTTP: POST
         * Header esperado: sessionId = string
         * Body esperado: Nenhum
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ConsultaMunicipioUsandoCodigoIbge(string sessionId, string codigoIbge)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // The IBGE code is passed as a string, unconverted, unlike the numeric Ids in the
                // other lookups.
                var municipio = new MunicipioReader().ConsultaMunicipioUsandoCodigoIbge(codigoIbge);

                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(municipio) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Salva Municípios
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar o objeto MunicipioDTO como parâmetros de entrada  
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO SalvaMunicipio(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                MunicipioDTO dto = JsonConvert.DeserializeObject<MunicipioDTO>(body);

                // Id 0 creates a new municipality. Other Ids are read from the database bypassing
                // the cache, and a missing record is rejected below.
                var bo = dto.Id == 0 ? new Domain.Financeiro.MunicipioBO() : repositorio.Municipios.ConsultaMunicipioSemUsarCache(dto.Id);

                if (bo == null) throw new Exception("Município não encontrado!");

                // Only a new object receives this request's repository. A loaded one keeps the
                // repository it was read with.
                bo.Repositorio = bo.Repositorio ?? repositorio;

                bo.CodigoIBGE = dto.CodigoIBGE;
                bo.CodigoTom = dto.CodigoTom;
                bo.IdEstado = dto.IdEstado;
                bo.Nome = dto.Nome;
                // The TimeStamp from the request is carried onto the entity, so the save is made
                // against the version the client had.
                bo.TimeStamp = dto.TimeStamp;

                repositorio.Municipios.SalvaMunicipio(bo);

                repositorio.SubmitChanges();

                var operacao = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "MUNICÍPIOS", operacao, bo.Id);

                WorkingUnit.CommitTransaction();

                // The municipality cache is cleared only after a successful commit, so readers
                // reload the updated list. A failure leaves the cache untouched.
                var fCache = CacheProvider.RecuperaCache(WorkingUnit.DatabaseName);
                fCache.Municipios = null;

                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(bo.Identificador) };
                return retorno;
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Exclui Municípios
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar o id a ser excluído como parâmetro.
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ExcluiMunicipio(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                // The body must be a bare JSON integer holding the municipality Id.
                Int32 id = JsonConvert.DeserializeObject<Int32>(body);

                repositorio.Municipios.ExcluiMunicipio(id);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "MUNICÍPIOS", "EXCLUSÃO", id);

                WorkingUnit.CommitTransaction();

                // The cache is cleared after commit so the deleted municipality no longer appears
                // in cached lists.
                var fCache = CacheProvider.RecuperaCache(WorkingUnit.DatabaseName);
                fCache.Municipios = null;

                var retorno = new ApiResponseDTO { IsSucesso = true };
                return retorno;
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Boletos Bancários
         * Método HTTP: POST
         * Header esperado: sessionId = string
         * Body esperado: Serializar objeto enumerable de ids de contas a receber como parâmetros de entrada  
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaBoletosBancariosPelosIdsDasContasAReceber(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                // The body is a JSON array of receivable Ids, and the boletos are looked up for
                // all of them in one call.
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);

                var dto = new BoletoBancarioReader().ListaBoletos(ids);
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };

                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Boletos Bancários Atuais
         * Método HTTP: POST
         * Header esperado: sessionId = string
         * Body esperado: Serializar objeto enumerable de ids de contas a receber como parâmetros de entrada  
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaBoletosBancariosAtuaisPelosIdsDasContasAReceber(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                List<int> ids = JsonConvert.DeserializeObject<List<int>>(body);

                // Same input as ListaBoletosBancariosPelosIdsDasContasAReceber, but it uses the
                // reader's current-boletos query.
                var dto = new BoletoBancarioReader().ListaBoletosAtuais(ids);
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };

                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Boletos Bancários pelo Nosso Número
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Body esperado: Serializar objeto ParametrosParaConsultaDeBoletosPeloNossoNumeroDTO como parâmetros de entrada  
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ListaBoletosBancariosPeloNossoNumero(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);
                string body = reader.ReadToEnd();
                ParametrosParaConsultaDeBoletosPeloNossoNumeroDTO parametros = JsonConvert.DeserializeObject<ParametrosParaConsultaDeBoletosPeloNossoNumeroDTO>(body);

                // Both the checking account number and the list of nosso números come from the
                // same parameters object. A null body makes parametros null, and the resulting
                // exception becomes a failure response.
                var dto = new BoletoBancarioReader().ListaBoletos(parametros.NumeroDaContaCorrente, parametros.NossosNumeros);
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };

                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /***************************************************************************************
         * Rota: Consulta Boleto Bancário pelo Nosso Numero
         * Método HTTP: POST
         * Header esperado: sessionId = string 
         * Resultado: Objeto ApiResponseDTO serializado no atributo Dados da resposta
         *              IsSucesso = Indica se o serviço teve sucesso
         *              Mensagem = Detalhes adicionais caso a transação falhe
         **************************************************************************************/
        public ApiResponseDTO ConsultaBoletoBancarioPeloNossoNumero(string sessionId, string nossoNumero, string idContaAReceber)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                // The nosso número stays a string, while the receivable Id is converted with
                // ToInt.
                var dto = new BoletoBancarioReader().ConsultaBoleto(nossoNumero, idContaAReceber.ToInt());
                var retorno = new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
                return retorno;
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }       
    }
}
