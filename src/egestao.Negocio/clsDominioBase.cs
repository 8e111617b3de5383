/*
 * Reads lookup tables by kind: the Tipodominio given to the constructor picks a table name from
 * the fixed Tabelas map, and Pesquisar returns every row of that table ordered by its first
 * column. PesquisaInventarioEspecifico reads the inventory table directly, whatever kind was
 * chosen.
 */
using System.Collections.Generic;
using System.Data;

namespace egestao.Negocio
{
    public class clsDominioBase : clsBase
    {
        public enum Tipodominio
        {
            TiposCliente,
            Regioes,
            UnidadeMedida,
            TiposEndereco,
            TiposTelefone,
            TiposDocumento,
            CondicaoFaturamento,
            TipoProduto,
            Cargo,
            Paises,
            /// <summary>
            /// Pais and Tiposinventarios share the values of Paises and Inventario, so they find
            /// the same Tabelas entries. Tabelas lists only one of each, because a repeated key
            /// would throw when the dictionary is built.
            /// </summary>
            Pais = Paises,
            Inventario,
            Tiposinventarios = Inventario,
            OrigemMercadoria,
            Marca
        }

        private static readonly Dictionary<Tipodominio, string> Tabelas = new Dictionary<Tipodominio, string>
        {
            { Tipodominio.TiposCliente, "tipo_cliente" },
            { Tipodominio.Regioes, "regiao" },
            { Tipodominio.UnidadeMedida, "unidade_medida" },
            { Tipodominio.TiposEndereco, "tipo_endereco" },
            { Tipodominio.TiposTelefone, "tipo_telefone" },
            { Tipodominio.TiposDocumento, "tipo_documento" },
            { Tipodominio.CondicaoFaturamento, "condicao_faturamento" },
            { Tipodominio.TipoProduto, "tipo_produto" },
            { Tipodominio.Cargo, "cargo" },
            { Tipodominio.Paises, "pais" },
            { Tipodominio.Inventario, "inventario" },
            { Tipodominio.OrigemMercadoria, "icms_origem_mercadoria" },
            { Tipodominio.Marca, "marca" }
        };

        private readonly Tipodominio tipo;

        public clsDominioBase(Tipodominio tipo)
        {
            this.tipo = tipo;
        }

        /// <summary>Inventários do tipo informado (1: propriedade de terceiros em minha posse), com o cliente a que pertencem.</summary>
        public DataSet PesquisaInventarioEspecifico(int tipoInventario)
        {
            return Consultar("SELECT cd_inventario, ds_inventario, ind_tipo_inventario, cd_cliente FROM inventario WHERE ind_tipo_inventario = @p0 ORDER BY cd_inventario", tipoInventario);
        }

        /// <summary>Lista os registros do domínio, pelo código.</summary>
        public DataSet Pesquisar()
        {
            // The table name comes only from Tabelas. A Tipodominio value with no entry, such as
            // an integer cast to the enum, throws KeyNotFoundException before any query runs.
            return Consultar("SELECT * FROM " + Tabelas[tipo] + " ORDER BY 1");
        }
    }
}
