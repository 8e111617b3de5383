#!/usr/bin/env bash
# Constrói, inicia PostgreSQL e os stand-ins quando não estão no ar, e roda os testes (banco egestao_teste).
set -e
source "$(dirname "$0")/ambiente.sh"

construir
iniciar_postgres egestao_teste
iniciar_servicos
dotnet test "$RAIZ/tests/WebApi.Tests" -nologo
