/*
 * Base type holding one nullable code; CdMateriaPrima is virtual so that a derived type such as
 * MateriaPrimaOrdemEntrada can override it to add validation.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Models.ContaContabil;
using WebApi.Models.Tipos;

namespace WebApi.Models.MateriasPrimas
{
    public class MateriaPrima
    {
        #region "Atributos"

        private int? cd_materia_prima = null;

        #endregion

        #region "Propriedades"

        public virtual int? CdMateriaPrima { get => cd_materia_prima; set => cd_materia_prima = value; }

        #endregion
    }
}
