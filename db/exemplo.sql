-- Dados mínimos para iniciar o programa: uma empresa (ds_banco criptografado apontando para este banco),
-- a sua configuração, um usuário admin (admin@empresa.example / admin123) e alguns registros de cada cadastro.
INSERT INTO empresa_admin (cd_empresa_admin, ds_nome_empresa, ds_pasta, ds_pasta_empresa_matriz, ds_segmento_pasta, ind_atividade, ind_tipo_faturamento, ds_banco, fg_utiliza_nfe)
VALUES (1, 'Empresa Exemplo Ltda', 'EXEMPLO', '', 'terceirista', 1, '1',
        'loyJ6xpS8ULGhWQMvR2g4kxiJp1JARQJREThQxwIU2ogdl00PXIPYTmqAfds+yFi9GEBhZLQpB5Ib3Xl7JJ/zbXUb2/tFUCYHSc0tP8EMWQ=', true);
-- A empresa que recebe as notificações do Mercado Livre (código fixo no RetornoMeliController); usa o mesmo banco.
INSERT INTO empresa_admin (cd_empresa_admin, ds_nome_empresa, ds_pasta, ds_pasta_empresa_matriz, ds_segmento_pasta, ind_atividade, ind_tipo_faturamento, ds_banco, fg_utiliza_nfe)
SELECT 438, 'Loja Mercado Livre', 'LOJAML', '', ds_segmento_pasta, ind_atividade, ind_tipo_faturamento, ds_banco, fg_utiliza_nfe FROM empresa_admin WHERE cd_empresa_admin = 1;
SELECT setval('empresa_admin_cd_empresa_admin_seq', 438);

INSERT INTO usuario_admin (cd_usuario_admin, ds_email, ds_senha, ds_lembrete_senha)
VALUES (1, 'admin@empresa.example', encode(sha256(convert_to('admin123', 'UTF8')), 'hex'), 'a senha padrão');
SELECT setval('usuario_admin_cd_usuario_admin_seq', 1);
INSERT INTO usuario_admin_empresa VALUES (1, 1);
INSERT INTO controle_versao_app VALUES (10, 3, 7, 2);

INSERT INTO configuracao_sistema (nr_cnpj, ds_razao_social, ds_token_integracao_api, ds_pasta_empresa, ds_versao_nfe, cd_banco)
VALUES ('11.222.333/0001-81', 'Empresa Exemplo Ltda', 'token-integracao-exemplo', 'EXEMPLO', '4.00', 1);

INSERT INTO usuario (ds_usuario, ds_email, cd_perfil, cd_executivo_conta, vlr_comissao) VALUES ('Administrador', 'admin@empresa.example', 1, 1, 2.5),
    ('Integração', 'usuario.integracao@empresa.example', 2, NULL, NULL);
INSERT INTO perfil_funcao VALUES (1, 1, 1), (1, 2, 1), (1, 3, 0), (2, 1, 1);

INSERT INTO tipo_cliente (ds_tipo_cliente) VALUES ('Varejo'), ('Atacado');
INSERT INTO regiao (ds_regiao) VALUES ('Sudeste'), ('Sul');
INSERT INTO unidade_medida (ds_unidade_medida) VALUES ('UN'), ('KG'), ('CX');
INSERT INTO tipo_endereco (ds_tipo_endereco) VALUES ('Comercial'), ('Entrega'), ('Cobrança');
INSERT INTO tipo_telefone (ds_tipo_telefone) VALUES ('Fixo'), ('Celular');
INSERT INTO tipo_documento (ds_tipo_documento) VALUES ('Boleto'), ('Nota fiscal'), ('Duplicata');
INSERT INTO condicao_faturamento (ds_condicao_faturamento) VALUES ('Sem debito'), ('30 dias');
INSERT INTO tipo_produto (ds_tipo_produto, fg_tipo_servico) VALUES ('Revenda', false), ('Serviço', true);
INSERT INTO cargo (ds_cargo) VALUES ('Comprador'), ('Financeiro');
INSERT INTO pais (ds_pais) VALUES ('Brasil'), ('Argentina');
INSERT INTO inventario (ds_inventario, ind_tipo_inventario, cd_cliente) VALUES ('Estoque principal', 2, NULL), ('Avarias', 3, NULL), ('Mercadoria do Cliente Exemplo', 1, 1);
INSERT INTO icms_origem_mercadoria VALUES (0, 'Nacional'), (1, 'Estrangeira - importação direta');
INSERT INTO marca (ds_marca) VALUES ('Marca Própria'), ('Genérica');
INSERT INTO municipio VALUES (3550308, 'São Paulo', 35), (3509502, 'Campinas', 35), (3304557, 'Rio de Janeiro', 33);

INSERT INTO executivo_conta (ds_nome, ds_email, nr_perc_comissao) VALUES ('Executivo Exemplo', 'executivo@empresa.example', 3);
INSERT INTO cliente (ds_razao_social, ds_nome_fantasia, nr_cnpj, nr_inscricao_estadual, cd_tipo_cliente, cd_regiao, ind_tipo, cd_condicao_faturamento,
    ds_registro_aluno, vlr_credito, dt_verificacao_credito, fg_credito_verificado, fg_credito_aprovado)
VALUES ('Cliente Exemplo Comércio Ltda', 'Cliente Exemplo', '45723174000110', '110042490114', 2, 1, 1, 1, 'RA-2026-001', 1000, '2026-11-01', true, true);
INSERT INTO cliente_executivo_conta VALUES (1, 1, 3);
INSERT INTO endereco (cd_cliente, cd_tipo_endereco, ds_endereco, nr_numero, ds_bairro, nr_cep, ds_uf, ds_cidade)
VALUES (1, 1, 'Avenida Paulista', '1000', 'Bela Vista', '01310100', 'SP', 'São Paulo');
INSERT INTO pessoa (cd_endereco, cd_cargo, ds_nome, ds_cpf, ds_email) VALUES (1, 1, 'Maria Compradora', '52998224725', 'maria@cliente.example');
INSERT INTO telefone (cd_pessoa, cd_tipo_telefone, nr_ddd, nr_ddi, nr_telefone) VALUES (1, 2, 11, 55, '912345678');
INSERT INTO rota_vendas (cd_executivo_conta, dt_rota) VALUES (1, '2026-12-01');
INSERT INTO rota_vendas_cliente VALUES (1, 1, 1);

INSERT INTO transportadora (ds_razao_social, ds_nome_fantasia, nr_cnpj, nr_telefone_1, ds_contato, vlr_cubagem_altura, vlr_cubagem_largura, vlr_cubagem_comprimento, vlr_carga_maxima, fg_caminhao)
VALUES ('Transportes Exemplo Ltda', 'Transexemplo', '12.345.678/0001-95', '1133334444', 'João', 2.5, 2.4, 8, 12000, true);
INSERT INTO transportadora_placa VALUES (1, 'ABC1D23', 'SP', '12345678');
INSERT INTO transportadora_motorista VALUES (1, 'José Motorista', 'jose@transexemplo.example', '11', '933334444', NULL, NULL);

INSERT INTO centro_custo (ds_centro_custo, cd_centro_custo_pai) VALUES ('Administrativo', NULL), ('Comercial', NULL), ('Vendas internas', 2);
INSERT INTO tipo_conta_contabil (ds_tipo_conta_contabil) VALUES ('Ativo'), ('Passivo'), ('Resultado');
INSERT INTO conta_contabil (nr_conta_contabil, ds_conta_contabil, cd_tipo_conta_contabil, nr_conta_reduzida, cd_conta_contabil_pai)
VALUES ('1', 'Ativo', 1, 1, NULL), ('1.1', 'Ativo circulante', 1, 2, 1), ('3', 'Despesas', 3, 3, NULL), ('3.1', 'Despesas administrativas', 3, 4, 3);

INSERT INTO categoria_produto (ds_categoria_produto, vlr_markup_inicial, vlr_markup_minimo, nr_ordem) VALUES ('Alimentos', 1.8, 1.3, 1), ('Limpeza', 1.6, 1.2, 2);
INSERT INTO benchmark (ds_benchmark) VALUES ('Grãos'), ('Detergentes');
INSERT INTO produto (nr_codigo_produto, ds_produto, ds_codigo_barra, ind_tipo, vlr_preco_venda, vlr_custo_total, cd_unidade_medida, vlr_peso_liquido, vlr_peso_bruto,
                     cd_categoria_produto, cd_benchmark, cd_tipo_produto, cd_marca, cd_ncm, fg_aplicativo, vlr_cubagem_altura, vlr_cubagem_largura, vlr_cubagem_comprimento)
VALUES ('ARROZ5', 'Arroz tipo 1 5kg', '7890000000017', 1, 25.90, 18.00, 2, 5, 5.1, 1, 1, 1, 1, 10063021, true, 0.1, 0.2, 0.3),
       ('DET500', 'Detergente 500ml', '7890000000024', 1, 3.49, 2.10, 1, 0.5, 0.52, 2, 2, 1, 2, 34022000, false, 0.2, 0.06, 0.08);
INSERT INTO produto_imagem (nr_codigo_produto, fg_aplicativo, ds_imagem_1, ds_imagem_2) VALUES ('ARROZ5', true, 'arroz5_frente.jpg', 'arroz5_verso.jpg');
INSERT INTO produto_embalagem (cd_produto, ds_embalagem, nr_capacidade, ds_codigo_barra_caixa) VALUES (1, 'Fardo com 6', 6, '17890000000014');
INSERT INTO tabela_preco (cd_produto, cd_tipo_cliente, vlr_preco, vlr_preco_anterior, ds_observacao) VALUES (1, 2, 24.50, 23.90, 'Atacado'), (2, 2, 3.20, NULL, NULL), (1, 1, 25.90, NULL, NULL);

INSERT INTO pedido_venda (cd_cliente, ds_razao_social_cliente, ds_nome_fantasia_cliente, cd_executivo_conta, cd_condicao_faturamento, cd_tipo_documento,
    cd_endereco_cliente, cd_pessoa, cd_telefone, ind_status_pedido_venda, dt_entrega, valor_total, nr_ordem_compra, cd_usuario, nr_pedido_ecommerce)
VALUES (1, 'Cliente Exemplo Comércio Ltda', 'Cliente Exemplo', 1, 2, 1, 1, 1, 1, 1, '2026-12-20', 147.00, 'OC-1001', 1, '2000003508419013');
INSERT INTO pedido_venda_produto (cd_pedido_venda, cd_produto, cd_produto_kit, nr_quantidade, vlr_unitario, vlr_produto)
VALUES (1, 1, 1, 6, 24.50, 147.00);

INSERT INTO estoque_lote (cd_produto, cd_inventario, nr_lote, nr_quantidade, nr_quantidade_liberada_qualidade, nr_quantidade_retido_qualidade, dt_entrada)
VALUES (1, 1, 'L2026-01', 100, 90, 10, '2026-11-20'), (1, 2, 'L2026-01', 5, 0, 5, '2026-11-20'), (2, 1, 'L2026-07', 48, 48, 0, '2026-12-01');
INSERT INTO pedido_compra DEFAULT VALUES;
INSERT INTO pedido_compra_produto (cd_pedido_compra, cd_produto, nr_quantidade, nr_quantidade_recebida) VALUES (1, 1, 60, 20);
INSERT INTO banco (ds_banco, nr_banco, nr_agencia, nr_conta) VALUES ('Banco Exemplo', '001', '1234', '56789-0');
-- Banco de cobrança dos boletos (código 10)
INSERT INTO banco (cd_banco, ds_banco, nr_banco, nr_agencia, nr_conta, nr_convenio, nr_carteira, ds_variacao_carteira)
VALUES (10, 'Banco Exemplo - Cobrança', '001', '1234', '56789-0', '3128557', '17', '019');
INSERT INTO plataforma_ecommerce VALUES (1, 'Mercado Livre', NULL, NULL), (2, 'Shopee', '2001234', 'chave-parceiro-shopee');
INSERT INTO dados_integracao_ecommerce (cd_plataforma_ecommerce, ds_url_webservice, ds_login_webservice, ds_chave_webservice, ds_indentificador_webservice)
VALUES (1, 'http://127.0.0.1:8090/mercadolivre/', 'APP_USR-exemplo-vendedor', NULL, '123456789');
INSERT INTO produto_publicacao (cd_produto, cd_plataforma_ecommerce, ds_codigo_plataforma) VALUES (1, 1, 'MLB1234567890');
-- Publicação do produto 1 no Mercado Livre: atributos (ind_tipo 1 obrigatórios, 5 comuns, 0 de variação, 4 json) e uma variação
INSERT INTO produto_ecommerce (cd_produto, cd_dados_integracao_ecommerce, fg_habilitado, cd_usuario) VALUES (1, 1, true, 1);
INSERT INTO atributo_ecommerce (cd_produto_ecommerce, cd_produto, nr_atributo, ds_atributo, ds_valor_atributo, fg_obrigatorio, ind_tipo) VALUES
    (1, 1, 'BRAND', 'Marca', 'Marca Própria', true, 1), (1, 1, 'PERMALINK', 'Link', 'https://produto.mercadolivre.com.br/MLB-1234567890', true, 1),
    (1, 1, 'MODEL', 'Modelo', 'Tipo 1', false, 5), (1, 1, 'NET_WEIGHT', 'Peso líquido', '5 kg', true, 0),
    (1, 1, 'SALE_TERMS', 'Condições de venda', '{"warranty":"90 dias"}', false, 4);
INSERT INTO produto_ecommerce_variacao (cd_produto_ecommerce, cd_produto, cd_atributo_ecommerce, nr_quantidade, vlr_preco, ds_valor) VALUES (1, 1, 4, 90, 25.90, '5 kg');
INSERT INTO conta_receber (cd_cliente, cd_pedido_venda, cd_conta_contabil, cd_centro_custo, nr_documento, dt_emissao, dt_despesa, vlr_total, ds_observacao)
VALUES (1, 1, 2, 2, 'PV1', '2026-12-01', '2026-12-01', 147.00, 'Pedido 1');
INSERT INTO conta_receber_parcela (cd_conta_receber, nr_parcela, dt_parcela, vlr_parcela, fg_recebido, vlr_recebido, dt_recebimento, cd_banco, cd_tipo_documento)
VALUES (1, '1/2', '2026-11-25', 73.50, true, 73.50, '2026-11-25', 1, 1), (1, '2/2', '2027-01-10', 73.50, false, NULL, NULL, 1, 1);
INSERT INTO fornecedor (ds_razao_social, ds_nome_fantasia, nr_cnpj, nr_inscricao_estadual, cd_conta_contabil, cd_centro_custo, cd_condicao_faturamento, cd_pais, vlr_mensal_contrato)
VALUES ('Distribuidora Grãos Ltda', 'Grãos Distribuidora', '11444777000161', '123456789110', 4, 1, 2, 1, 1500.5);
INSERT INTO conta_pagar (cd_fornecedor, cd_conta_contabil, cd_tipo_documento, cd_centro_custo, nr_documento, dt_emissao, dt_despesa, vlr_total, ds_observacao, cd_usuario)
VALUES (1, 4, 3, 1, 'NF-778', '2026-12-01', '2026-12-01', 300.00, 'Compra de arroz', 1);
INSERT INTO conta_pagar_parcela (cd_conta_pagar, nr_parcela, cd_tipo_documento, cd_banco, vlr_parcela, dt_parcela)
VALUES (1, '1/2', 1, 1, 150.00, '2026-12-15'), (1, '2/2', 1, 1, 150.00, '2027-01-15');
INSERT INTO conta_pagar_anexo (cd_conta_pagar, ds_nome) VALUES (1, 'nf-778.pdf');
INSERT INTO wms_endereco (ds_endereco, ds_rua, ds_predio, ds_andar, fg_fixo, fg_transitorio, fg_movel)
VALUES ('Porta-palete A1', 'A', '01', '1', true, false, false), ('Porta-palete A2', 'A', '01', '2', true, false, false),
       ('Picking', 'P', '01', '1', false, true, false), ('Expedição', 'E', '01', '1', false, true, false);
INSERT INTO wms_endereco_produto (cd_wms_endereco, cd_produto, nr_lote, nr_quantidade) VALUES (1, 1, 'L2026-01', 80), (2, 2, 'L2026-07', 48);
INSERT INTO wms_lancamento (cd_wms_endereco, cd_produto, nr_lote, nr_quantidade, tipo_movimentacao, cd_usuario, dt_inclusao)
VALUES (1, 1, 'L2026-01', 80, 'Entrada', 1, '2026-11-20 10:00'), (2, 2, 'L2026-07', 48, 'Entrada', 1, '2026-12-01 09:00');
INSERT INTO operacao_fiscal (ds_codigo_operacao_fiscal, ds_operacao_fiscal) VALUES (NULL, 'Sem CFOP'), ('1949', 'Outra entrada de mercadoria não especificada');
