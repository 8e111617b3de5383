#!/usr/bin/env bash
# Constrói e inicia o eGestão Back end: PostgreSQL, banco (db/), stand-ins, fastcgi-mono-server4 e nginx em 127.0.0.1:8080.
set -e
source "$(dirname "$0")/ambiente.sh"

construir
iniciar_postgres egestao
carregar_banco egestao
iniciar_servicos

pkill -f "fastcgi-mono-server4.*tcp:127.0.0.1:9000" 2>/dev/null || true
nohup fastcgi-mono-server4 /applications=/:"$RAIZ/src/" /socket=tcp:127.0.0.1:9000 > "$VAR/fastcgi.log" 2>&1 &

mkdir -p "$VAR/nginx"
cat > "$VAR/nginx/nginx.conf" <<CONF
pid $VAR/nginx/nginx.pid;
error_log $VAR/nginx/error.log;
events {}
http {
    include /etc/nginx/mime.types;
    access_log $VAR/nginx/access.log;
    client_body_temp_path $VAR/nginx/body;
    fastcgi_temp_path $VAR/nginx/fastcgi;
    proxy_temp_path $VAR/nginx/proxy;
    uwsgi_temp_path $VAR/nginx/uwsgi;
    scgi_temp_path $VAR/nginx/scgi;
    server {
        listen 127.0.0.1:8080;
        root $RAIZ/src;
        # boletos gerados (appSetting egestao.caminho.fisico.arquivo)
        location /arquivo/ {
            alias $VAR/sistema/arquivo/;
        }
        # PDFs de pedidos do serviço de integração (appSetting lormero.caminho.fisico)
        location /dados/sistema/empresas/ {
            alias $VAR/sistema/empresas/;
        }
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
[ -f "$VAR/nginx/nginx.pid" ] && nginx -c "$VAR/nginx/nginx.conf" -p "$VAR/nginx" -s stop 2>/dev/null && sleep 1 || true
nginx -c "$VAR/nginx/nginx.conf" -p "$VAR/nginx"

for i in $(seq 60); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/api/cadastro/consultaUfs)" = 401 ] && break
    sleep 1
done
echo "eGestão Back end em http://127.0.0.1:8080/ (logs em $VAR)"
