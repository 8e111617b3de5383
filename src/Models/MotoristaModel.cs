/*
 * Holds one driver's name, email and two phone numbers, each split into area code and number. All
 * values are plain strings with no validation.
 */
namespace WebApi.Models
{
    public class MotoristaModel
    {
        private string ds_nome_motorista;
        private string ds_email;
        /// <summary>
        /// Area codes and phone numbers are strings, so leading zeros and any punctuation are kept
        /// exactly as supplied. The second pair can stay null when only one phone exists.
        /// </summary>
        private string nr_ddd_1;
        private string nr_telefone_1;
        private string nr_ddd_2;
        private string nr_telefone_2;

        public string Motorista
        {
            get { return ds_nome_motorista; }
            set { ds_nome_motorista = value; }
        }
        public string Email
        {
            get { return ds_email; }
            set { ds_email = value; }
        }
        public string DDD1
        {
            get { return nr_ddd_1; }
            set { nr_ddd_1 = value; }
        }
        public string Telefone1
        {
            get { return nr_telefone_1; }
            set { nr_telefone_1 = value; }
        }
        public string DDD2
        {
            get { return nr_ddd_2; }
            set { nr_ddd_2 = value; }
        }
        public string Telefone2
        {
            get { return nr_telefone_2; }
            set { nr_telefone_2 = value; }
        }
    }
}
