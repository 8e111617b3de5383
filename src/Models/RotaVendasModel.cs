/*
 * Defines a sales route with its code, definition date, account-executive code and client list,
 * plus a DTO with only those four members. The three extra properties on RotaVendasModel are
 * JsonIgnore filters for a customer and a date range, so System.Text.Json never reads or writes
 * them.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WebApi.Models
{
    public class RotaVendasModel
    {
        private int? cd_rota_vendas;
        private DateTime? dt_definicao;
        private int? cd_executivo_conta;
        /// <summary>
        /// Elements are typed object. System.Text.Json writes each element by its runtime type, but
        /// reading JSON fills the list with JsonElement values, not model instances. The list is
        /// null until assigned.
        /// </summary>
        private List<object> clientes;

        public int? CodigoRota
        {
            get
            {
                return cd_rota_vendas;
            }
            set
            {
                cd_rota_vendas = value;
            }
        }

        public DateTime? Data
        {
            get
            {
                return dt_definicao;
            }
            set
            {
                dt_definicao = value;
            }
        }

        public int? CodigoExecutivoConta
        {
            get
            {
                return cd_executivo_conta;
            }
            set
            {
                cd_executivo_conta = value;
            }
        }

        public List<object> Clientes
        {
            get
            {
                return clientes;
            }
            set
            {
                clientes = value;
            }
        }

        /// <summary>
        /// Set only by code; JsonIgnore keeps this and the two dates out of both incoming and
        /// outgoing JSON.
        /// </summary>
        [JsonIgnore]
        public int? CodigoCliente { get; set; }
        
        [JsonIgnore]
        public DateTime? DataDe { get; set; }
        
        [JsonIgnore]
        public DateTime? DataAte { get; set; }
    }

    /// <summary>
    /// A separate type with no inheritance link, so moving data from RotaVendasModel means copying
    /// the four properties. The client list is shared by reference unless it is copied.
    /// </summary>
    public class RotaVendasModelDto
    {
        private int? cd_rota_vendas;
        private DateTime? dt_definicao;
        private int? cd_executivo_conta;
        private List<object> clientes;

        public int? CodigoRota
        {
            get
            {
                return cd_rota_vendas;
            }
            set
            {
                cd_rota_vendas = value;
            }
        }

        public DateTime? Data
        {
            get
            {
                return dt_definicao;
            }
            set
            {
                dt_definicao = value;
            }
        }

        public int? CodigoExecutivoConta
        {
            get
            {
                return cd_executivo_conta;
            }
            set
            {
                cd_executivo_conta = value;
            }
        }

        public List<object> Clientes
        {
            get
            {
                return clientes;
            }
            set
            {
                clientes = value;
            }
        }
    }
}
