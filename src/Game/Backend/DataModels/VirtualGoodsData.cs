/*
 * Loads the store's catalogue of virtual goods and splits it into diamond packs and combo packs by
 * tag. Refresh lists the virtual goods and builds a VirtualGood for each one from its product id,
 * tags and currency costs. It then filters that array into DiamondPacks and ComboPacks. Errors
 * only log the response JSON and leave all three arrays as they were. There is no completion
 * callback, so readers must handle null arrays before the first load finishes.
 */
using System;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

namespace Game.Backend.DataModels
{
    public class VirtualGoodsData
    {
        public VirtualGood[] VirtualGoods { get; private set; }

        public DiamondPack[] DiamondPacks { get; private set; }
        public ComboPack[] ComboPacks { get; private set; }

        

        public void Refresh()
        {
            new ListVirtualGoodsRequest()
                .Send((ListVirtualGoodsResponse response) =>
                {
                    if (!response.HasErrors)
                    {
                        // A missing product id or tags entry becomes an empty string and a missing
                        // cost becomes 0; only the currencyCosts object itself is read without a
                        // presence check.
                        VirtualGoods =
                            response.BaseData.GetGSDataList("virtualGoods").Select(x=>
                                new VirtualGood(
                                    Convert.ToString(x.BaseData.ContainsKey("googlePlayProductId") ? x.BaseData["googlePlayProductId"] : string.Empty),
                                    Convert.ToString(x.BaseData.ContainsKey("tags") ? x.BaseData["tags"] : string.Empty),
                                    Convert.ToInt32(x.GetGSData("currencyCosts").BaseData.ContainsKey("gold") ? x.GetGSData("currencyCosts").BaseData["gold"] : 0),
                                    Convert.ToInt32(x.GetGSData("currencyCosts").BaseData.ContainsKey("diamond") ? x.GetGSData("currencyCosts").BaseData["diamond"] : 0)
                                    )
                                ).ToArray();

                        // Tag must equal the whole tags string exactly. So a good whose tags read
                        // "diamondpacks,sale" matches neither pack list, and neither does an empty
                        // tag.
                        DiamondPacks = VirtualGoods.Where(x=>x.Tag.Equals("diamondpacks")).Select(x=>
                            new DiamondPack(
                                x.ProductId,
                                x.Diamond)).ToArray();

                        // A combo pack keeps both the gold and diamond amounts, while a diamond
                        // pack keeps only the diamond amount. Both come from the good's
                        // currencyCosts.
                        ComboPacks = VirtualGoods.Where(x => x.Tag.Equals("combopacks")).Select(x =>
                            new ComboPack(
                                x.ProductId,
                                x.Gold,
                                x.Diamond)).ToArray();

                    }
                    else
                    {
                        Debug.Log(response.JSONString);
                    }
                });
        }

        /// <summary>
        /// Holds one catalogue entry as returned by the server. The pack structs below are narrowed
        /// copies of it.
        /// </summary>
        public struct VirtualGood
        {
            public string ProductId { get; private set; }
            public string Tag { get; private set; }
            public int Gold { get; private set; }
            public int Diamond { get; private set; }

            public VirtualGood(string productId, string tag, int gold, int diamond)
            {
                ProductId = productId;
                Tag = tag;
                Gold = gold;
                Diamond = diamond;
            }

        }

        public struct DiamondPack
        {
            public string ProductId { get; private set; }
            public int Diamond { get; private set; }

            public DiamondPack(string productId, int diamond)
            {
                ProductId = productId;
                Diamond = diamond;
            }

        }

        public struct ComboPack
        {
            public string ProductId { get; private set; }
            public int Gold { get; private set; }
            public int Diamond { get; private set; }

            public ComboPack(string productId, int gold, int diamond)
            {
                ProductId = productId;
                Gold = gold;
                Diamond = diamond;
            }

        }

    }
}
