/*
 * Declares the WCF session contract. Autentica returns a Session for user credentials,
 * AutenticaAplicacaoCliente returns a string, and each EncerraSessao variant takes a sessionId.
 * ConsultaVersaoDoServico and ExecutaTestes take no session.
 */
using DataTransfer.DTO;
using Domain.dto;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IAutenticacaoService
    {
        [OperationContract]
        string ConsultaVersaoDoServico();

        [OperationContract]
        Session Autentica(CredenciaisDeUsuario credenciais, bool forcarNovaSessao);

        [OperationContract]
        string AutenticaAplicacaoCliente(CredenciaisDeUsuario credenciais);

        [OperationContract]
        void EncerraSessao(string sessionId, List<DataTransfer.DTO.PreferenciaDeUsuarioDTO> preferenciasDoUsuario);

        [OperationContract]
        void EncerraSessaoDeAplicacaoCliente(string sessionId);

        [OperationContract]
        void ExecutaTestes();
    }
}
