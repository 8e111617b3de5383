# Funções comuns aos scripts de início e de teste (usar com "source").
RAIZ=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
VAR=/var/tmp/egestao
mkdir -p "$VAR"

construir() {
    dotnet build "$RAIZ/src/WebApi.csproj" -nologo -v q "$@" || return 1
    dotnet build "$RAIZ/stubs/Servicos/Servicos.csproj" -nologo -v q || return 1
}

# PostgreSQL local, com o papel egestao e o banco indicado (criado se faltar)
iniciar_postgres() {
    pg_isready -q -h 127.0.0.1 || service postgresql start >/dev/null || return 1
    for i in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
    su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname='egestao'\"" | grep -q 1 ||
        su postgres -c "psql -qc \"CREATE ROLE egestao LOGIN CREATEDB PASSWORD 'egestao'\"" || return 1
    for banco in "$@"; do
        su postgres -c "psql -qtAc \"SELECT 1 FROM pg_database WHERE datname='$banco'\"" | grep -q 1 ||
            su postgres -c "createdb -O egestao $banco" || return 1
    done
}

carregar_banco() {
    PGPASSWORD=egestao PGOPTIONS="-c client_min_messages=warning" psql -h 127.0.0.1 -U egestao -d "$1" -q -v ON_ERROR_STOP=1 -o /dev/null \
        -f "$RAIZ/db/schema.sql" -f "$RAIZ/db/exemplo.sql"
}

# Stand-ins dos serviços de fora (stubs/Servicos) em 127.0.0.1:8090
iniciar_servicos() {
    curl -s -o /dev/null http://127.0.0.1:8090/ && return 0
    nohup mono "$RAIZ/stubs/Servicos/bin/Servicos.exe" > "$VAR/servicos.log" 2>&1 &
    for i in $(seq 30); do curl -s -o /dev/null http://127.0.0.1:8090/ && return 0; sleep 1; done
    echo "stand-ins não iniciaram: veja $VAR/servicos.log"; return 1
}
