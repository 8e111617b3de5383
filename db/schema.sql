-- Esquema do eGestão em PostgreSQL, na forma mais simples.
-- Tabelas centrais (empresas, usuários admin) e tabelas da empresa; para testes e uso local, o ds_banco da empresa aponta para este mesmo banco.
DROP SCHEMA IF EXISTS public CASCADE;
CREATE SCHEMA public;

-- ===== Central =====
CREATE TABLE empresa_admin (
    cd_empresa_admin serial PRIMARY KEY,
    ds_nome_empresa text, ds_pasta text, ds_pasta_empresa_matriz text, ds_segmento_pasta text,
    ds_caminho_logotipo text, ds_caminho_logotipo_etiqueta text,
    ind_atividade integer NOT NULL DEFAULT 1, ind_tipo_faturamento text,
    ds_banco text NOT NULL,
    fg_bloqueada boolean NOT NULL DEFAULT false,
    fg_utiliza_nfe boolean NOT NULL DEFAULT false, fg_utiliza_indexacao_cambial boolean NOT NULL DEFAULT false,
    fg_gnre_producao boolean NOT NULL DEFAULT false, fg_utiliza_gnre boolean NOT NULL DEFAULT false,
    fg_utiliza_procob boolean NOT NULL DEFAULT false, fg_utiliza_sintegra_procob boolean NOT NULL DEFAULT false,
    fg_utiliza_remessa_pagamento boolean NOT NULL DEFAULT false, fg_utiliza_aplicativo boolean NOT NULL DEFAULT false,
    fg_utiliza_bi boolean NOT NULL DEFAULT false, fg_utiliza_systax boolean NOT NULL DEFAULT false,
    fg_ambiente_nfe boolean NOT NULL DEFAULT false,
    fg_beneficiadora integer NOT NULL DEFAULT 0, fg_beneficiada integer NOT NULL DEFAULT 0
);

CREATE TABLE usuario_admin (
    cd_usuario_admin serial PRIMARY KEY,
    ds_email text NOT NULL UNIQUE,
    ds_senha text NOT NULL,
    ds_lembrete_senha text,
    ind_bloqueado integer NOT NULL DEFAULT 0,
    ind_troca_senha integer NOT NULL DEFAULT 0,
    nr_tentativas integer NOT NULL DEFAULT 0,
    ds_sessao text, ds_ip text, ds_host text, dt_ultimo_acesso timestamp
);
CREATE TABLE usuario_admin_empresa (cd_usuario_admin integer NOT NULL, cd_empresa_admin integer NOT NULL, PRIMARY KEY (cd_usuario_admin, cd_empresa_admin));
CREATE TABLE usuario_admin_filtro_ip (cd_usuario_admin integer NOT NULL, nr_filtro_ip text NOT NULL);
CREATE TABLE usuario_admin_mac (cd_usuario_admin integer NOT NULL, nr_mac_address text NOT NULL);
CREATE TABLE controle_versao_app (nr_forca_venda integer, nr_fair integer, nr_dashboard integer, nr_wms integer);

CREATE TABLE log_erro (
    cd_log_erro serial PRIMARY KEY, dt_registro timestamp NOT NULL DEFAULT now(),
    ds_data_hora text, ds_titulo text, ds_mensagem text, cd_codigo integer, ds_usuario text, ds_ip text, ds_excecao text, ds_query_string text
);

-- ===== Empresa =====
CREATE TABLE configuracao_sistema (
    nr_cnpj text NOT NULL, ds_razao_social text, ds_token_integracao_api text, ds_pasta_empresa text,
    fg_liberacao_automatica_pedido_venda boolean NOT NULL DEFAULT false,
    ds_versao_nfe text, ds_versao_310 text, cd_banco integer, ds_chave_google_maps text
);

CREATE TABLE usuario (
    cd_usuario serial PRIMARY KEY, ds_usuario text NOT NULL, ds_email text NOT NULL UNIQUE, cd_perfil integer NOT NULL,
    cd_executivo_conta integer, cd_usuario_chefe integer, vlr_comissao numeric
);
CREATE TABLE perfil_funcao (cd_perfil integer NOT NULL, cd_funcao integer NOT NULL, ind_permissao integer NOT NULL, PRIMARY KEY (cd_perfil, cd_funcao));

CREATE TABLE log_servico (
    cd_log_servico serial PRIMARY KEY, ds_nome_servico text, ind_tipo integer, dt_registro timestamp, ds_titulo text,
    ds_codigo_retorno text, ds_retorno text, ds_detalhada text, ds_codigo_item text
);

-- Domínios
CREATE TABLE tipo_cliente (cd_tipo_cliente serial PRIMARY KEY, ds_tipo_cliente text NOT NULL);
CREATE TABLE regiao (cd_regiao serial PRIMARY KEY, ds_regiao text NOT NULL);
CREATE TABLE unidade_medida (cd_unidade_medida serial PRIMARY KEY, ds_unidade_medida text NOT NULL);
CREATE TABLE tipo_endereco (cd_tipo_endereco serial PRIMARY KEY, ds_tipo_endereco text NOT NULL);
CREATE TABLE tipo_telefone (cd_tipo_telefone serial PRIMARY KEY, ds_tipo_telefone text NOT NULL);
CREATE TABLE tipo_documento (cd_tipo_documento serial PRIMARY KEY, ds_tipo_documento text NOT NULL);
CREATE TABLE condicao_faturamento (cd_condicao_faturamento serial PRIMARY KEY, ds_condicao_faturamento text NOT NULL);
CREATE TABLE tipo_produto (cd_tipo_produto serial PRIMARY KEY, ds_tipo_produto text NOT NULL, fg_nao_calcula_comissao_desconto boolean NOT NULL DEFAULT false, fg_tipo_servico boolean NOT NULL DEFAULT false);
CREATE TABLE cargo (cd_cargo serial PRIMARY KEY, ds_cargo text NOT NULL);
CREATE TABLE pais (cd_pais serial PRIMARY KEY, ds_pais text NOT NULL);
CREATE TABLE inventario (cd_inventario serial PRIMARY KEY, ds_inventario text NOT NULL, ind_tipo_inventario integer NOT NULL DEFAULT 1, cd_cliente integer);
CREATE TABLE icms_origem_mercadoria (cd_icms_origem_mercadoria integer PRIMARY KEY, ds_icms_origem_mercadoria text NOT NULL);
CREATE TABLE marca (cd_marca serial PRIMARY KEY, ds_marca text NOT NULL);
CREATE TABLE municipio (cd_municipio integer PRIMARY KEY, ds_municipio text NOT NULL, cd_uf integer NOT NULL);

-- Clientes, endereços e contatos
CREATE TABLE executivo_conta (cd_executivo_conta serial PRIMARY KEY, ds_nome text NOT NULL, ds_email text, nr_perc_comissao numeric, cd_executivo_conta_chefe integer);
CREATE TABLE cliente (
    cd_cliente serial PRIMARY KEY, ds_razao_social text, ds_nome_fantasia text, nr_cnpj text, nr_cpf text, nr_inscricao_estadual text,
    nr_perc_desconto numeric, ind_tipo_dolar smallint, ds_observacoes text, cd_usuario integer,
    fg_venda_consumo boolean NOT NULL DEFAULT false, fg_nao_contribuinte_icms boolean NOT NULL DEFAULT false, ind_apuracao_fiscal integer NOT NULL DEFAULT 0,
    fg_frete boolean, fg_restricao_caminhao boolean, fg_bloqueado boolean NOT NULL DEFAULT false,
    cd_tipo_cliente integer, cd_regiao integer, ind_tipo integer, cd_conta_contabil integer, cd_centro_custo integer,
    cd_condicao_faturamento integer, cd_transportadora integer, nr_inscricao_municipal text, cd_pais integer, ds_registro_aluno text,
    vlr_credito numeric, dt_verificacao_credito timestamp, fg_credito_verificado boolean NOT NULL DEFAULT false,
    fg_credito_aprovado boolean NOT NULL DEFAULT false, dt_inclusao timestamp NOT NULL DEFAULT now()
);
CREATE TABLE cliente_executivo_conta (cd_cliente integer NOT NULL, cd_executivo_conta integer NOT NULL, nr_perc_comissao numeric, PRIMARY KEY (cd_cliente, cd_executivo_conta));
CREATE TABLE endereco (
    cd_endereco serial PRIMARY KEY, cd_cliente integer, cd_fornecedor integer, cd_tipo_endereco integer, ds_endereco text, nr_numero text, ds_bairro text,
    ds_complemento text, nr_cep text, ds_uf text, ds_cidade text
);
CREATE TABLE pessoa (cd_pessoa serial PRIMARY KEY, cd_endereco integer, cd_cargo integer, ds_nome text, ds_cpf text, ds_rg text, ds_email text);
CREATE TABLE telefone (cd_telefone serial PRIMARY KEY, cd_pessoa integer NOT NULL, cd_tipo_telefone integer, nr_ddd integer, nr_ddi integer, nr_telefone text);

CREATE TABLE rota_vendas (cd_rota_vendas serial PRIMARY KEY, cd_executivo_conta integer NOT NULL, dt_rota timestamp NOT NULL);
CREATE TABLE rota_vendas_cliente (cd_rota_vendas integer NOT NULL, cd_cliente integer NOT NULL, nr_ordem integer NOT NULL DEFAULT 0, PRIMARY KEY (cd_rota_vendas, cd_cliente));

CREATE TABLE transportadora (
    cd_transportadora serial PRIMARY KEY, ds_razao_social text, ds_nome_fantasia text, nr_cnpj text, nr_cpf text, nr_telefone_1 text, ds_contato text,
    vlr_cubagem_altura numeric, vlr_cubagem_largura numeric, vlr_cubagem_comprimento numeric, vlr_carga_maxima numeric,
    fg_caminhao boolean NOT NULL DEFAULT false
);
CREATE TABLE transportadora_placa (cd_transportadora integer NOT NULL, ds_placa text NOT NULL, ds_uf text, nr_rntc text);
CREATE TABLE transportadora_motorista (
    cd_transportadora integer NOT NULL, ds_nome_motorista text NOT NULL, ds_email text,
    nr_ddd_1 text, nr_telefone_1 text, nr_ddd_2 text, nr_telefone_2 text
);

-- Financeiro
CREATE TABLE centro_custo (cd_centro_custo serial PRIMARY KEY, ds_centro_custo text NOT NULL, cd_centro_custo_pai integer);
CREATE TABLE tipo_conta_contabil (cd_tipo_conta_contabil serial PRIMARY KEY, ds_tipo_conta_contabil text NOT NULL);
CREATE TABLE conta_contabil (
    cd_conta_contabil serial PRIMARY KEY, nr_conta_contabil text NOT NULL, ds_conta_contabil text NOT NULL,
    cd_tipo_conta_contabil integer, nr_conta_reduzida integer, cd_conta_contabil_pai integer
);

-- Produtos
CREATE TABLE categoria_produto (
    cd_categoria_produto serial PRIMARY KEY, ds_categoria_produto text NOT NULL, vlr_markup_inicial numeric, vlr_markup_minimo numeric,
    nr_ordem integer, cd_categoria_mercado_livre integer
);
CREATE TABLE benchmark (cd_benchmark serial PRIMARY KEY, ds_benchmark text NOT NULL);
CREATE TABLE produto (
    cd_produto serial PRIMARY KEY, nr_codigo_produto text NOT NULL UNIQUE, ds_produto text NOT NULL, ds_codigo_barra text,
    ind_tipo integer, vlr_preco_venda numeric, vlr_custo_total numeric, vlr_custo_materia_prima numeric, nr_perc_markup numeric,
    nr_ipi numeric, nr_icms numeric, nr_excecao_aliquota_ipi_saida numeric, cd_unidade_medida integer,
    vlr_peso_liquido numeric, vlr_peso_bruto numeric, vlr_densidade numeric, nr_estoque_minimo numeric NOT NULL DEFAULT 0, vlr_indice_perda numeric,
    cd_icms_origem_mercadoria integer, cd_ncm integer, fg_excecao_ipi boolean NOT NULL DEFAULT false, fg_produto_kit boolean NOT NULL DEFAULT false,
    cd_usuario integer, vlr_preco_individual numeric, fg_aplicativo boolean NOT NULL DEFAULT false, fg_ativo boolean NOT NULL DEFAULT true,
    vlr_markup_minimo numeric, cd_categoria_produto integer, cd_benchmark integer, cd_tipo_produto integer, cd_marca integer,
    vlr_cubagem_altura numeric, vlr_cubagem_largura numeric, vlr_cubagem_comprimento numeric
);
CREATE TABLE produto_imagem (
    nr_codigo_produto text PRIMARY KEY, fg_aplicativo boolean NOT NULL DEFAULT false,
    ds_imagem_1 text, ds_imagem_2 text, ds_imagem_3 text, ds_imagem_4 text, ds_imagem_5 text
);

CREATE TABLE produto_kit (cd_produto_kit integer NOT NULL, cd_produto integer NOT NULL, nr_quantidade numeric NOT NULL, PRIMARY KEY (cd_produto_kit, cd_produto));
CREATE TABLE produto_embalagem (cd_embalagem serial PRIMARY KEY, cd_produto integer NOT NULL, ds_embalagem text, nr_capacidade numeric, ds_codigo_barra_caixa text);
CREATE TABLE tabela_preco (
    cd_tabela_preco serial PRIMARY KEY, cd_produto integer NOT NULL, cd_tipo_cliente integer NOT NULL, vlr_preco numeric NOT NULL,
    vlr_preco_anterior numeric, ds_observacao text, dt_alteracao timestamp NOT NULL DEFAULT now()
);

-- Pedidos de venda
CREATE TABLE pedido_venda (
    cd_pedido_venda serial PRIMARY KEY, cd_cliente integer NOT NULL, ds_razao_social_cliente text, ds_nome_fantasia_cliente text,
    cd_executivo_conta integer, cd_condicao_faturamento integer, cd_tipo_documento integer, cd_endereco_cliente integer, cd_pessoa integer, cd_telefone integer,
    cd_centro_custo integer, ind_status_pedido_venda integer NOT NULL, ind_dolar integer NOT NULL DEFAULT 0, ind_ecommerce integer NOT NULL DEFAULT 0,
    fg_liberado boolean NOT NULL DEFAULT false, fg_liberado_comercial boolean NOT NULL DEFAULT false, fg_liberado_financeiro boolean NOT NULL DEFAULT false,
    fg_impresso boolean NOT NULL DEFAULT false, fg_etiqueta_impressa boolean NOT NULL DEFAULT false, feira boolean NOT NULL DEFAULT false,
    dt_inclusao timestamp NOT NULL DEFAULT now(), dt_entrega timestamp, dt_emissao_faturamento timestamp, valor_total numeric NOT NULL DEFAULT 0,
    ds_observacao text, nr_ordem_compra text, nr_codigo_proposta text, nr_pedido_ecommerce text, cd_banco integer NOT NULL DEFAULT 0,
    cd_usuario integer, cd_empresa_admin integer, ind_status_picking_wms integer NOT NULL DEFAULT 0, cd_inventario integer,
    ind_laudo integer NOT NULL DEFAULT 0, nr_qtde_volumes integer, nr_quantidade_nota_fiscal integer, cd_embalagem integer, cd_especie_nota_fiscal integer,
    nr_peso_bruto_nota_fiscal numeric, ds_responsavel_picking text, ind_status_meli integer
);
CREATE TABLE pedido_venda_produto (
    cd_pedido_venda_produto serial PRIMARY KEY, cd_pedido_venda integer NOT NULL, cd_produto integer NOT NULL, cd_produto_kit integer,
    nr_quantidade numeric NOT NULL, nr_quantidade_pre_picking numeric, vlr_unitario numeric NOT NULL, vlr_produto numeric NOT NULL,
    vlr_adicional numeric NOT NULL DEFAULT 0, nr_aliquota_icms numeric, nr_perc_desconto numeric, nr_perc_desconto_cliente numeric,
    nr_perc_desconto_pedido numeric, nr_perc_comissao numeric, fg_brinde boolean NOT NULL DEFAULT false,
    ind_picking_wms integer NOT NULL DEFAULT 0, nr_quantidade_reserva_wms numeric NOT NULL DEFAULT 0
);

-- Estoque por produto, inventário e lote
CREATE TABLE estoque_lote (
    cd_estoque_lote serial PRIMARY KEY, cd_produto integer NOT NULL, cd_inventario integer NOT NULL, nr_lote text NOT NULL,
    nr_quantidade numeric NOT NULL DEFAULT 0, nr_quantidade_liberada_qualidade numeric NOT NULL DEFAULT 0,
    nr_quantidade_retido_qualidade numeric NOT NULL DEFAULT 0, dt_entrada timestamp NOT NULL DEFAULT now()
);

-- Relatório de expedição do pedido: uma linha por item e, para os kits, uma por componente (cd_produto_kit = o kit),
-- com os lotes do produto que têm quantidade liberada (lotes_sugeridos).
CREATE FUNCTION pr_segmento_terceirista_relatorio_expedicao(cd_pedido integer, ind_tipo integer, cd_inventario integer, ind_agrupa integer)
RETURNS TABLE (cd_produto_kit integer, cd_produto integer, nr_codigo_produto text, nr_quantidade numeric, vlr_unitario numeric, ds_codigo_barra text,
               ds_produto text, ind_picking_wms integer, nr_quantidade_reserva_wms numeric, lotes_sugeridos text)
LANGUAGE sql AS $$
    SELECT x.*, (SELECT string_agg(DISTINCT e.nr_lote, ', ') FROM estoque_lote e WHERE e.cd_produto = x.cd_produto AND e.nr_quantidade_liberada_qualidade > 0)
    FROM (
    SELECT i.cd_produto AS cd_produto_kit, i.cd_produto, p.nr_codigo_produto, i.nr_quantidade, i.vlr_unitario, p.ds_codigo_barra, p.ds_produto, i.ind_picking_wms,
           i.nr_quantidade_reserva_wms
    FROM pedido_venda_produto i JOIN produto p ON p.cd_produto = i.cd_produto WHERE i.cd_pedido_venda = cd_pedido
    UNION ALL
    SELECT k.cd_produto_kit, k.cd_produto, p.nr_codigo_produto, i.nr_quantidade * k.nr_quantidade, p.vlr_preco_venda, p.ds_codigo_barra, p.ds_produto,
           i.ind_picking_wms, 0::numeric
    FROM pedido_venda_produto i JOIN produto_kit k ON k.cd_produto_kit = i.cd_produto JOIN produto p ON p.cd_produto = k.cd_produto
    WHERE i.cd_pedido_venda = cd_pedido
    ) x
$$;

-- WMS: endereços (rua.prédio.andar), saldos por endereço, lançamentos e reservas de picking dos pedidos
CREATE TABLE wms_endereco (
    cd_wms_endereco serial PRIMARY KEY, ds_endereco text NOT NULL, ds_rua text NOT NULL, ds_predio text NOT NULL, ds_andar text NOT NULL,
    fg_fixo boolean NOT NULL DEFAULT false, fg_transitorio boolean NOT NULL DEFAULT false, fg_movel boolean NOT NULL DEFAULT false,
    UNIQUE (ds_rua, ds_predio, ds_andar)
);
CREATE TABLE wms_endereco_produto (
    cd_wms_endereco_produto serial PRIMARY KEY, cd_wms_endereco integer NOT NULL, cd_produto integer NOT NULL, nr_lote text NOT NULL,
    nr_quantidade numeric NOT NULL DEFAULT 0, UNIQUE (cd_wms_endereco, cd_produto, nr_lote)
);
CREATE TABLE wms_lancamento (
    cd_wms_lancamento serial PRIMARY KEY, cd_wms_endereco integer NOT NULL, cd_produto integer NOT NULL, nr_lote text, nr_quantidade numeric NOT NULL,
    tipo_movimentacao text NOT NULL, cd_pedido_venda integer, cd_usuario integer, dt_inclusao timestamp NOT NULL DEFAULT now()
);
CREATE TABLE pedido_venda_reserva_wms (
    cd_pedido_venda_reserva_wms serial PRIMARY KEY, cd_pedido_venda integer NOT NULL, cd_produto integer NOT NULL, cd_produto_kit integer,
    nr_lote text NOT NULL, nr_quantidade numeric NOT NULL, cd_wms_endereco integer, cd_usuario integer, dt_inclusao timestamp NOT NULL DEFAULT now()
);

-- Pedidos de compra
CREATE TABLE operacao_fiscal (cd_operacao_fiscal serial PRIMARY KEY, ds_codigo_operacao_fiscal text, ds_operacao_fiscal text NOT NULL);
CREATE TABLE pedido_compra (
    cd_pedido_compra serial PRIMARY KEY, ind_tipo integer NOT NULL DEFAULT 0, cd_cliente integer, cd_endereco integer, cd_pessoa integer, cd_telefone integer,
    cd_conta_contabil integer, dt_pedido timestamp, cd_inventario_destino integer, cd_condicao_faturamento integer, vlr_dolar numeric, ind_tipo_dolar integer,
    cd_usuario_responsavel integer, cd_usuario integer, dt_inclusao timestamp NOT NULL DEFAULT now()
);
CREATE TABLE pedido_compra_produto (
    cd_pedido_compra_produto serial PRIMARY KEY, cd_pedido_compra integer NOT NULL, cd_produto integer NOT NULL, nr_quantidade numeric NOT NULL,
    nr_quantidade_recebida numeric NOT NULL DEFAULT 0, vlr_unitario numeric, nr_lote text, cd_operacao_fiscal integer
);
CREATE TABLE pedido_compra_materia_prima (
    cd_pedido_compra_materia_prima serial PRIMARY KEY, cd_pedido_compra integer NOT NULL, cd_materia_prima integer NOT NULL, nr_quantidade numeric NOT NULL,
    vlr_unitario numeric, nr_lote text, cd_operacao_fiscal integer
);

-- Montagem de carga
CREATE TABLE montagem_carga (
    cd_montagem_carga serial PRIMARY KEY, dt_inclusao timestamp NOT NULL DEFAULT now(), dt_entrega timestamp, cd_transportadora integer NOT NULL,
    ds_recebedor text, nr_hora_chegada text, nr_hora_saida text, nr_hora_total text, nr_km_chegada numeric, nr_km_rodado numeric, nr_km_saida numeric,
    nr_peso_total numeric, nr_cubagem_total numeric, ind_situacao integer NOT NULL DEFAULT 0, ds_placa text, ds_motorista text, cd_usuario integer
);
CREATE TABLE montagem_carga_pedido (
    cd_montagem_carga integer NOT NULL, cd_pedido_venda integer NOT NULL, fg_entregue boolean NOT NULL DEFAULT false, fg_reentrega boolean NOT NULL DEFAULT false,
    ds_situacao text, ds_informacao text, nr_sequencia integer, nr_peso_bruto numeric, cd_cliente integer, ds_endereco text, ds_uf text, ds_cliente text,
    nr_cubagem numeric, nr_localizacao_latitude text, nr_localizacao_longitude text, ds_tipo_rota text, PRIMARY KEY (cd_montagem_carga, cd_pedido_venda)
);

-- E-commerce
CREATE TABLE plataforma_ecommerce (cd_plataforma_ecommerce integer PRIMARY KEY, ds_plataforma_ecommerce text NOT NULL, ds_parceiro_id text, ds_parceiro_code text);
CREATE TABLE dados_integracao_ecommerce (
    cd_dados_integracao_ecommerce serial PRIMARY KEY, cd_plataforma_ecommerce integer NOT NULL, ds_url_webservice text, ds_login_webservice text,
    ds_chave_webservice text, ds_indentificador_webservice text, ds_refresh_token text, cd_centro_custo integer NOT NULL DEFAULT 1
);
CREATE TABLE produto_publicacao (
    cd_produto_publicacao serial PRIMARY KEY, cd_produto integer NOT NULL, cd_plataforma_ecommerce integer NOT NULL, ds_codigo_plataforma text NOT NULL
);
CREATE TABLE produto_ecommerce (
    cd_produto_ecommerce serial PRIMARY KEY, cd_produto integer NOT NULL, cd_dados_integracao_ecommerce integer NOT NULL, fg_habilitado boolean NOT NULL, cd_usuario integer
);
CREATE TABLE atributo_ecommerce (
    cd_atributo_ecommerce serial PRIMARY KEY, cd_produto_ecommerce integer NOT NULL, cd_produto integer, nr_atributo text NOT NULL, ds_atributo text,
    ds_valor_atributo text, fg_obrigatorio boolean NOT NULL DEFAULT false, ind_tipo integer NOT NULL, cd_usuario integer
);
CREATE TABLE produto_ecommerce_variacao (
    cd_produto_ecommerce_variacao serial PRIMARY KEY, cd_produto_ecommerce integer NOT NULL, cd_produto integer NOT NULL, cd_atributo_ecommerce integer NOT NULL,
    nr_quantidade numeric NOT NULL, vlr_preco numeric NOT NULL, ds_valor text, cd_usuario integer
);

-- Bancos
CREATE TABLE banco (
    cd_banco serial PRIMARY KEY, ds_banco text NOT NULL, nr_banco text, nr_agencia text, nr_conta text,
    nr_convenio text, nr_carteira text, ds_variacao_carteira text, nr_ultimo_nosso_numero bigint NOT NULL DEFAULT 0
);

-- Fornecedores e contas a pagar
CREATE TABLE fornecedor (
    cd_fornecedor serial PRIMARY KEY, ds_razao_social text, ds_nome_fantasia text, nr_cnpj text, nr_cpf text, nr_inscricao_estadual text,
    fg_aceita_pix boolean NOT NULL DEFAULT false, cd_tipo_fornecedor integer, cd_conta_contabil integer, cd_centro_custo integer,
    cd_condicao_faturamento integer, cd_pais integer, dt_inicio_contrato timestamp, dt_termino timestamp, vlr_mensal_contrato double precision,
    ind_status_fornecedor integer, nr_perc_dolar numeric, cd_usuario integer
);
CREATE TABLE conta_pagar (
    cd_conta_pagar serial PRIMARY KEY, cd_fornecedor integer, cd_conta_contabil integer, cd_tipo_documento integer, cd_centro_custo integer,
    nr_documento text, dt_emissao timestamp, dt_despesa timestamp, vlr_total numeric NOT NULL DEFAULT 0, ds_observacao text, cd_usuario integer,
    cd_pedido_compra integer
);
CREATE TABLE conta_pagar_parcela (
    cd_conta_pagar_parcela serial PRIMARY KEY, cd_conta_pagar integer NOT NULL, nr_parcela text, cd_tipo_documento integer, cd_banco integer,
    vlr_parcela numeric NOT NULL, dt_parcela timestamp NOT NULL, fg_paga boolean NOT NULL DEFAULT false, vlr_pago numeric, dt_pagamento timestamp
);

CREATE TABLE conta_pagar_anexo (cd_conta_pagar_anexo serial PRIMARY KEY, cd_conta_pagar integer NOT NULL, ds_nome text NOT NULL);

-- Contas a receber
CREATE TABLE conta_receber (
    cd_conta_receber serial PRIMARY KEY, cd_cliente integer NOT NULL, cd_pedido_venda integer, cd_conta_contabil integer, cd_centro_custo integer,
    nr_documento text, dt_emissao timestamp, dt_despesa timestamp, vlr_total numeric NOT NULL, ds_observacao text,
    ds_codigo_autorizacao text, ds_tid text, ds_nsu text, cd_usuario integer, cd_tipo_documento integer
);
CREATE TABLE conta_receber_parcela (
    cd_conta_receber_parcela serial PRIMARY KEY, cd_conta_receber integer NOT NULL, nr_parcela text, dt_parcela timestamp NOT NULL,
    vlr_parcela numeric NOT NULL, fg_recebido boolean NOT NULL DEFAULT false, fg_documento_recebido boolean NOT NULL DEFAULT false,
    nr_sequencial_baixa_titulo integer, cd_banco integer, cd_tipo_documento integer, vlr_recebido numeric, dt_recebimento timestamp,
    nr_nosso_numero text, dt_vencimento_boleto timestamp, cd_endereco_cobranca integer, ds_variacao_carteira text, ds_linha_digitavel text,
    fg_baixa_solicitada boolean NOT NULL DEFAULT false, dt_baixa_solicitada timestamp
);

-- Notas fiscais
CREATE TABLE nota_fiscal_eletronica (
    cd_nota_fiscal_eletronica serial PRIMARY KEY, cd_empresa_admin integer, ds_chave_acesso text, ds_xml text, fg_xml_assinado boolean NOT NULL DEFAULT false,
    ind_tipo_emissao integer, ind_situacao integer, ind_tipo integer, fg_entrada boolean NOT NULL DEFAULT false, ds_xml_resposta text,
    cd_pedido_venda integer, dt_inclusao timestamp NOT NULL DEFAULT now()
);
CREATE TABLE faturamento_xml (cd_faturamento_xml serial PRIMARY KEY, ds_xml text NOT NULL, fg_entrada boolean NOT NULL);
