-- A company's assets with their files, links and label names.
CREATE VIEW VCompanyAssets AS
SELECT CA.CompanyId, A.*, L.Name AS AssetLabelName
FROM CompanyAssetModel CA
    INNER JOIN AssetModel A ON A.Id = CA.AssetId
    LEFT JOIN AssetLabelModel L ON L.Id = A.AssetLabelId
