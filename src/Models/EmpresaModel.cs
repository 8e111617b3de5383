/*
 * Declares two classes with the same shape, each holding an integer ID, a CPF/CNPJ number stored
 * as long and a name. Each has a full constructor and an empty one.
 */
namespace WebApi.Models
{
    public class NFSeModel
    {

        private int v_IDEmpresa;
        /// <summary>
        /// Held as long, so leading zeros of the document number are dropped and must be restored
        /// by padding when it is formatted.
        /// </summary>
        private long v_CPFCNPJEmpresa;
        private string v_NomeEmpresa;


        public NFSeModel(int idempresa, long cpfcnpjempresa, string nomeempresa)
        {
            v_IDEmpresa = idempresa;
            v_CPFCNPJEmpresa = cpfcnpjempresa;
            v_NomeEmpresa = nomeempresa;
        }

        public NFSeModel()
        {
        }

        public int IDEmpresa { get => v_IDEmpresa; set => v_IDEmpresa = value; }
        public long CPFCNPJEmpresa { get => v_CPFCNPJEmpresa; set => v_CPFCNPJEmpresa = value; }
        public string NomeEmpresa { get => v_NomeEmpresa; set => v_NomeEmpresa = value; }
    }

    /// <summary>
    /// Has the same three members as NFSeModel but is an unrelated type, so converting between them
    /// means copying each property.
    /// </summary>
    public class EmpresaModel
    {

        private int v_IDEmpresa;
        private long v_CPFCNPJEmpresa;
        private string v_NomeEmpresa;


        public EmpresaModel(int idempresa, long cpfcnpjempresa, string nomeempresa)
        {
            v_IDEmpresa = idempresa;
            v_CPFCNPJEmpresa = cpfcnpjempresa;
            v_NomeEmpresa = nomeempresa;
        }

        public EmpresaModel()
        {
        }

        public int IDEmpresa { get => v_IDEmpresa; set => v_IDEmpresa = value; }
        public long CPFCNPJEmpresa { get => v_CPFCNPJEmpresa; set => v_CPFCNPJEmpresa = value; }
        public string NomeEmpresa { get => v_NomeEmpresa; set => v_NomeEmpresa = value ; }
    }
}
