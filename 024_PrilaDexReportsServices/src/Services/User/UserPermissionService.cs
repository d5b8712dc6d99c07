/*
 * Grants the user found by a fixed login name access to every department and site by inserting
 * rows into HmRelationships, and for departments and inventories also separate permission rows.
 * SetUserPermissions drives the flow: it reads site and department IDs, adds each missing
 * permission after an existence check, sets a default department and inventory only if none
 * exists, then runs the GUK step. Every read and write opens its own ProductionDbContext, and each
 * write has its own transaction, so one failed insert does not undo the others.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using Symfonia.MF.Reports.Data.DbContext;
using Symfonia.MF.Reports.Models;
using PrilaDex.Reports.Model.DataLayer;
using PrilaDex.Reports.Model.ErpObjects;
using PrilaDex.Reports.Model.Inventory.Inventory;
using Symfonia.MF.Reports.Models.Operation;
using Symfonia.MF.Reports.Models.Utils;
using PrilaDex.Reports.Module;
using PrilaDex.Reports.Services.Interfaces;
using PrilaDex.Reports.Services.Interfaces.Inventory;
using PrilaDex.Reports.Services.Interfaces.User;

namespace PrilaDex.Reports.Services.Services.User
{
    public class UserPermissionService : IUserPermissionService
    {
        private readonly IInventoryService _inventoryService;

        public UserPermissionService(IInventoryService inventoryService)
        {
            _inventoryService = inventoryService;
        }

        /// <summary>
        /// getting all departmes kh_id.
        /// </summary>
        /// <returns></returns>
        public List<int> GetDepartments()
        {
            
            using (var ctx = new ProductionDbContext())
            {
                // Selects KH rows with Type 108 and Flag 128 or 160, reads them without change
                // tracking and returns only their Ids.
                return ctx.KH.AsNoTracking().Where(c => (c.Type == 108 && (c.Flag == 128 || c.Flag == 160))).Select(c => c.Id).ToList();
            }
           
        }


        /// <summary>
        /// Getting PMF User id
        /// </summary>
        /// <returns></returns>
        public int? GetPmfUserId()
        {
            using (var ctx = new ProductionDbContext())
            {
                // When no user has that login name, stUser is null and the method returns null.
                var stUser = ctx.StUsers.FirstOrDefault(c => c.LoginName == "PMFSerwis");

                return stUser?.Id ?? null;
            }
            
        }


        public bool HasUserDefaultContextDepartment(int userId)
        {
            using (var ctx = new ProductionDbContext())
            {
                // Default-context rows store the user in Id1 and the target in Id2: Type 103 for a
                // department, 102 for an inventory. The permission rows further down reverse this,
                // putting the target in Id1 and the user in Id2.
                return ctx.HmRelationships.Any(c => c.Type == 103 && c.Id1 == userId);
            }
            
        }

        public void SetUserDefaultContextDepartment(int userId, int departmentId)
        {
            using (var ctx = new ProductionDbContext())
            {
                using (var dbTransaction = ctx.Database.BeginTransaction())
                {
                    try
                    {
                        // Every relationship row written by this class has Base1 and Base2 set to
                        // 20.
                        var hr = new HmRelationship
                        {
                            Base1 = 20,
                            Base2 = 20,
                            Type = 103,
                            Id1 = userId,
                            Id2 = departmentId
                        };

                        ctx.HmRelationships.Add(hr);
                        dbTransaction.Commit();
                        ctx.SaveChanges();
                    }
                    catch (Exception e)
                    {
                        dbTransaction.Rollback();
                    }
                }
            }
        }

        public bool HasUserDefaultContextInventory(int userId)
        {
            using (var ctx = new ProductionDbContext())
            {
                return ctx.HmRelationships.Any(c => c.Type == 102 && c.Id1 == userId);
            }
            
        }

        public void SetUserDefaultContextInventory(int userId, int inventoryId)
        {
            using (var ctx = new ProductionDbContext())
            {
                using (var dbTransaction = ctx.Database.BeginTransaction())
                {
                    try
                    {
                        var hr = new HmRelationship
                        {
                            Base1 = 20,
                            Base2 = 20,
                            Type = 102,
                            Id1 = userId,
                            Id2 = inventoryId
                        };

                        ctx.HmRelationships.Add(hr);
                        dbTransaction.Commit();
                        ctx.SaveChanges();
                    }
                    catch (Exception e)
                    {
                        dbTransaction.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if user has permissions for inventory
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="inventoryId"></param>
        /// <returns></returns>
        public bool HasUserPermissionToInventory(int userId, int inventoryId)
        {
            using (var ctx = new ProductionDbContext())
            {
                // Type 101 rows link an inventory in Id1 to a user in Id2; SetUserPermissions
                // calls this before inserting, so existing pairs are not added again.
                return ctx.HmRelationships.Any(c => c.Type == 101 && c.Id1 == inventoryId && c.Id2 == userId);
            }
            
        }

        public void AddUserPermissionToInventory(int userId, int inventoryId)
        {

            using (var ctx = new ProductionDbContext())
            {
                using (var dbTransaction = ctx.Database.BeginTransaction())
                {
                    try
                    {
                        var hr = new HmRelationship
                        {
                            Base1 = 20,
                            Base2 = 20,
                            Type = 101,
                            Id2 = userId,
                            Id1 = inventoryId

                        };

                        // Besides the relationship row, an inventory permission also writes a
                        // UserInvnetoryPermission row; both are added to the same context and
                        // saved by one SaveChanges.
                        var uip = new UserInvnetoryPermission();
                        uip.InventoryId = inventoryId;
                        uip.UserId = userId;
                        ctx.UserInvnetoryPermissions.Add(uip);
                        ctx.HmRelationships.Add(hr);
                        dbTransaction.Commit();
                        ctx.SaveChanges();
                    }
                    catch (Exception e)
                    {
                        dbTransaction.Rollback();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if user has permissions for department
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="departmentId"></param>
        /// <returns></returns>
        public bool HasUserPermissionToDepartment(int userId, int departmentId)
        {
            using (var ctx = new ProductionDbContext())
            {

                // Type 99 rows link a department in Id1 to a user in Id2, mirroring the inventory
                // check with a different type.
                return ctx.HmRelationships.Any(c => c.Type == 99 && c.Id1 == departmentId && c.Id2 == userId);
            }
        }

        public void AddUserPermissionToDepartment(int userId, int departmentId)
        {
            using (var ctx = new ProductionDbContext())
            {
                using (var dbTransaction = ctx.Database.BeginTransaction())
                {
                    try
                    {
                        var hr = new HmRelationship
                        {
                            Base1 = 20,
                            Base2 = 20,
                            Type = 99,
                            Id2 = userId,
                            Id1 = departmentId
                        };

                        // As with inventories, a department permission also writes a
                        // UserDeparmentPermission row alongside the relationship row.
                        var udp = new UserDeparmentPermission
                        {
                            UserId = userId,
                            DepartmentId = departmentId,
                            
                        };
                        
                        ctx.UserDeparmentPermissions.Add(udp);
                        ctx.HmRelationships.Add(hr);
                        dbTransaction.Commit();
                        ctx.SaveChanges();

                    }
                    catch (Exception e)
                    {
                       dbTransaction.Rollback();
                    }
                }
            }
        }

        public void AddUserPermissionToGUK(int userId, SqlConnection sqlConnection)
        {
            // Passes the caller's connection straight to UserService; this class neither opens nor
            // disposes it.
            UserService.AddUserRightToGUK(userId, sqlConnection);
        }

        public void SetUserPermissions(int? pmfUserId)
        {
            var sites = _inventoryService.GetSiteIds();
            var departments = GetDepartments();
            // ToList copies the site IDs into a list so they can be enumerated and tested with Any
            // more than once.
            var inventoriesKhIds = sites.ToList();

            foreach (var departmentKhId in departments)
            {
                if (!HasUserPermissionToDepartment(pmfUserId.Value, departmentKhId))
                {
                    AddUserPermissionToDepartment(pmfUserId.Value, departmentKhId);
                }
            }

            // The default department is the first ID in the order the query returned them. For
            // example, with departments [5, 9] and no default yet, permissions for 5 and 9 are
            // added and 5 becomes the default. With no departments, no default is written.
            if (departments.Any() && !HasUserDefaultContextDepartment(pmfUserId.Value))
            {
                SetUserDefaultContextDepartment(pmfUserId.Value, departments.FirstOrDefault());
            }

            foreach (var inventoryKhId in inventoriesKhIds)
            {
                if (!HasUserPermissionToInventory(pmfUserId.Value, inventoryKhId))
                {
                    AddUserPermissionToInventory(pmfUserId.Value, inventoryKhId);
                }
            }

            // Same rule for inventories: the first site ID becomes the default, only when there is
            // at least one site and the user has no default yet.
            if (inventoriesKhIds.Any() && !HasUserDefaultContextInventory(pmfUserId.Value))
            {
                SetUserDefaultContextInventory(pmfUserId.Value, inventoriesKhIds.FirstOrDefault());
            }

            if (pmfUserId != null)
            {
                // The connection is built from Helper.ConnectionString and handed over unopened.
                var con = new SqlConnection(Helper.ConnectionString);
                AddUserPermissionToGUK(pmfUserId.Value, con);
            }
        }
    }
}
