// Stand-in: EF6 has no migration SQL generator for SQLite, and no package serves one. This one
// writes what EF emits for HiTrackDb's model: each table with its key, and the inserts into the
// migration history table. The config names SQLiteMigrationsConfiguration, which registers it.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;

namespace SQLiteMigrations
{
    /// <summary>
    /// Registers the generator for both invariant names the config gives the SQLite provider.
    /// </summary>
    public class SQLiteMigrationsConfiguration : DbConfiguration
    {
        public SQLiteMigrationsConfiguration()
        {
            SetMigrationSqlGenerator("System.Data.SQLite", () => new SQLiteMigrationSqlGenerator());
            SetMigrationSqlGenerator("System.Data.SQLite.EF6", () => new SQLiteMigrationSqlGenerator());
        }
    }

    public class SQLiteMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            ProviderManifest = DbConfiguration.DependencyResolver.GetService<DbProviderServices>("System.Data.SQLite.EF6").GetProviderManifest(providerManifestToken);
            var statements = new List<MigrationStatement>();
            foreach (var operation in migrationOperations)
            {
                // Only table creation and migration-history inserts are written, and any other
                // operation throws NotSupportedException, whereas EF's SQL Server generator also
                // emits SQL for added, dropped, altered and renamed columns and tables and for
                // indexes.
                if (operation is CreateTableOperation table)
                    statements.Add(new MigrationStatement { Sql = CreateTable(table) });
                else if (operation is HistoryOperation history)
                    statements.AddRange(history.CommandTrees.Select(tree => new MigrationStatement { Sql = Insert((DbInsertCommandTree)tree) }));
                else
                    throw new NotSupportedException("SQLite migrations do not support " + operation.GetType().Name);
            }
            return statements;
        }

        private string CreateTable(CreateTableOperation table)
        {
            // An identity key must be SQLite's own INTEGER PRIMARY KEY to be numbered on insert.
            var columns = table.Columns.Select(c => Quote(c.Name) + (c.IsIdentity ? " INTEGER PRIMARY KEY AUTOINCREMENT"
                : " " + (c.StoreType ?? ProviderManifest.GetStoreType(c.TypeUsage).EdmType.Name) + (c.IsNullable == false ? " NOT NULL" : ""))).ToList();
            if (!table.Columns.Any(c => c.IsIdentity))
                columns.Add("PRIMARY KEY (" + string.Join(", ", table.PrimaryKey.Columns.Select(Quote)) + ")");
            return "CREATE TABLE " + Quote(Unqualified(table.Name)) + " (" + string.Join(", ", columns) + ")";
        }

        private static string Insert(DbInsertCommandTree tree)
        {
            var set = ((DbScanExpression)tree.Target.Expression).Target;
            var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            return "INSERT INTO " + Quote(set.Table ?? set.Name)
                + " (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) + ")"
                + " VALUES (" + string.Join(", ", clauses.Select(c => Literal(((DbConstantExpression)c.Value).Value))) + ")";
        }

        private static string Literal(object value)
        {
            if (value is byte[] bytes)
                return "X'" + BitConverter.ToString(bytes).Replace("-", "") + "'";
            if (value is string text)
                return "'" + text.Replace("'", "''") + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Unqualified(string name)
        {
            return name.Substring(name.LastIndexOf('.') + 1);
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}
